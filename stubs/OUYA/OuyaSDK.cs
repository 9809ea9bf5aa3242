// Stand-in for the OUYA console SDK: the billing calls the game makes and the pad polling classes.
// No controller is attached. Billing: a product list request is answered with products made from
// the requested purchasables; a purchase is answered unpaid (failure) unless a test's own call set
// PurchasesPay. Not the real SDK.
using System.Collections.Generic;
using UnityEngine;

public class OuyaSDK
{
	public enum KeyEnum { BUTTON_O, BUTTON_U, BUTTON_Y, BUTTON_A, BUTTON_L1, BUTTON_R1, BUTTON_START, Buttonx, DpadUp, DpadDown, DpadLeft, DpadRight, L2, L3, R2, R3 }
	public enum OuyaPlayer { player1, player2, player3, player4, none }
	public enum InputAction { None, Down, Up }

	public class Purchasable
	{
		public string productId;
		public Purchasable(string productId) { this.productId = productId; }
	}
	public class Product
	{
		public string identifier, name;
		public int priceInCents;
		public string getIdentifier() { return identifier; }
		public override string ToString() { return identifier; }
	}
	public class Receipt { public string identifier; public int priceInCents; }

	public interface IMenuButtonUpListener { void OuyaMenuButtonUp(); }
	public interface IMenuAppearingListener { void OuyaMenuAppearing(); }
	public interface IPauseListener { void OuyaOnPause(); }
	public interface IResumeListener { void OuyaOnResume(); }
	public interface IFetchGamerUUIDListener { void OuyaFetchGamerUUIDOnSuccess(string uuid); void OuyaFetchGamerUUIDOnFailure(int code, string message); void OuyaFetchGamerUUIDOnCancel(); }
	public interface IGetProductsListener { void OuyaGetProductsOnSuccess(List<Product> products); void OuyaGetProductsOnFailure(int code, string message); void OuyaGetProductsOnCancel(); }
	public interface IPurchaseListener { void OuyaPurchaseOnSuccess(Product product); void OuyaPurchaseOnFailure(int code, string message); void OuyaPurchaseOnCancel(); }
	public interface IGetReceiptsListener { void OuyaGetReceiptsOnSuccess(List<Receipt> receipts); void OuyaGetReceiptsOnFailure(int code, string message); void OuyaGetReceiptsOnCancel(); }

	// Only a test's own call sets this: the store then takes payment for what is bought.
	public static bool PurchasesPay;
	static List<object> listeners = new List<object>();
	static List<Product> offered = new List<Product>();

	static void Register(object l) { if (!listeners.Contains(l)) listeners.Add(l); }
	public static void registerMenuButtonUpListener(IMenuButtonUpListener l) { Register(l); }
	public static void registerMenuAppearingListener(IMenuAppearingListener l) { Register(l); }
	public static void registerPauseListener(IPauseListener l) { Register(l); }
	public static void registerResumeListener(IResumeListener l) { Register(l); }
	public static void registerFetchGamerUUIDListener(IFetchGamerUUIDListener l) { Register(l); }
	public static void registerGetProductsListener(IGetProductsListener l) { Register(l); }
	public static void registerPurchaseListener(IPurchaseListener l) { Register(l); }
	public static void registerGetReceiptsListener(IGetReceiptsListener l) { Register(l); }
	public static void unregisterMenuButtonUpListener(IMenuButtonUpListener l) { listeners.Remove(l); }
	public static void unregisterMenuAppearingListener(IMenuAppearingListener l) { listeners.Remove(l); }
	public static void unregisterPauseListener(IPauseListener l) { listeners.Remove(l); }
	public static void unregisterResumeListener(IResumeListener l) { listeners.Remove(l); }
	public static void unregisterFetchGamerUUIDListener(IFetchGamerUUIDListener l) { listeners.Remove(l); }
	public static void unregisterGetProductsListener(IGetProductsListener l) { listeners.Remove(l); }
	public static void unregisterPurchaseListener(IPurchaseListener l) { listeners.Remove(l); }
	public static void unregisterGetReceiptsListener(IGetReceiptsListener l) { listeners.Remove(l); }

	public static void requestProductList(List<Purchasable> purchasables)
	{
		// The answer comes at once, inside this call, with products named after their ids and a
		// priceInCents of 0; the OUYA SDK answers later, from its store, with the store's names
		// and prices.
		offered = purchasables.ConvertAll(p => new Product { identifier = p.productId, name = p.productId });
		foreach (object l in listeners.ToArray())
			if (l is IGetProductsListener) ((IGetProductsListener)l).OuyaGetProductsOnSuccess(new List<Product>(offered));
	}

	public static void requestPurchase(string identifier)
	{
		Product p = offered.Find(x => x.identifier == identifier);
		foreach (object l in listeners.ToArray())
		{
			IPurchaseListener pl = l as IPurchaseListener;
			if (pl == null) continue;
			if (p != null && PurchasesPay) pl.OuyaPurchaseOnSuccess(p);
			else pl.OuyaPurchaseOnFailure(1, "no payment taken");
		}
	}
}

// The SDK's scene object; nothing to do without a console.
public class OuyaGameObject : MonoBehaviour { }

// Pad polling: no controller is attached, so no button is down and every axis rests.
public static class OuyaInputManager
{
	public delegate void ButtonEventHandler(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction action);
	public static class OuyaButtonEvent
	{
		static event ButtonEventHandler handlers;
		public static void addButtonEventListener(ButtonEventHandler h) { handlers += h; }
		public static void removeButtonEventListener(ButtonEventHandler h) { handlers -= h; }
	}
	public static float GetAxis(string axis, OuyaSDK.OuyaPlayer player) { return 0; }
}

public static class OuyaExampleCommon
{
	public static OuyaSDK.OuyaPlayer Player = OuyaSDK.OuyaPlayer.player1;
	public static void UpdateJoysticks() { }
	public static bool GetButton(OuyaSDK.KeyEnum key, OuyaSDK.OuyaPlayer player) { return false; }
}
