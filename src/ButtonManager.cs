/*
 * Declares input enums: stick and axis choices, controller kinds, and every navigable menu button
 * across the main, options, free-credits, car and track screens.
 */
using UnityEngine;

public enum AnalogTypes
{
    Left,
    Right,
    DPad,
    LTRT,
    none
}

public enum AxisTypes
{
    Horizontal,
    Vertical,
    DPadH,
    DPadV,
    none
}

public enum JoystickType
{
    ps3,
    ps2,
    xbox,
    ouya,
    usb,
    none
}

public enum NavButtons
{
    /// <summary>
    /// NONE is value 0, so an unset NavButtons field holds it.
    /// </summary>
    NONE,
    MainCredits,
    MainFreeCredits,
    MainPlay,
    MainQuit,
    MainOptions,
    MainLeaderboards,
    MainAchievements,
    MainMoreGames,
    /// <summary>
    /// IAP1 to IAP6 are six consecutive values, so they can be reached by offsetting from IAP1.
    /// </summary>
    IAP1,
    IAP2,
    IAP3,
    IAP4,
    IAP5,
    IAP6,
    MainWelcomeName,
    MainWelcomeControl,
    MainWelcomeContinue,
    OptionsSound,
    OptionsMusic,
    OptionsTilt,
    OptionPlayerName,
    FreeCreditsMINEVEL1,
    FreeCreditsMINEVEL2,
    FreeCreditsMINEVEL3,
    FreeCreditsMINEVEL4,
    FreeCreditsEVTENIX1,
    FreeCreditsEVTENIX2,
    /// <summary>
    /// CarBack to CarUnlockCar cover the car screen. TrackBack to TrackUnlockTrack cover the track
    /// screen.
    /// </summary>
    CarBack,
    CarNext,
    CarBuy,
    CarNitro,
    CarUpgrade1,
    CarUpgrade2,
    CarUpgrade3,
    CarUnlockCar,
    TrackBack,
    TrackStart,
    TrackBuy,
    TrackUnlockTrack
}
