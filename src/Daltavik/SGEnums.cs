/*
 * Enumerates a dev or live environment, the three target stores, and landscape or portrait
 * orientation.
 */
namespace Daltavik{

	public enum Enviroment {
		SG_ENVIRONMENT_DEV_VALUE,
		SG_ENVIRONMENT_LIVE_VALUE
	}

	public enum Store {
		SG_STORE_IOS,
		SG_STORE_AMAZON,
		SG_STORE_GOOGLE_PLAY
	}

	public enum Orientation {
		SG_LANDSCAPE,
		SG_PORTRAIT
	}
}
