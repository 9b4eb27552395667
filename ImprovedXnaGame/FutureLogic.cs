/*
 * Declares the identifier sets the game keys on: ItemID tags each Item through its ID field, while
 * FutureID and LocationID name the remaining states.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ImprovedXnaGame
{
    public enum FutureID
    {
        LockdownTime,
        CallInCelestia,
        EmpowerRadiance,
        ReturnHome,
        /// <summary>
        /// None comes last, so its implicit value is 4, one past the four named steps.
        /// </summary>
        None
    }

    /// <summary>
    /// Values are implicit, running from 0 for Spellbook to 23 for Monitor_Southern.
    /// </summary>
    public enum ItemID
    {
        Spellbook,
        UnicorniaDaily,
        VioletFlask,
        BlueFlask,
        OrangeFlask,
        GreenFlask,
        CloverPhase1,
        Writings,
        Diamond1,
        Diamond2,
        MetalDoor,
        Rope,
        Pony_Twilight,
        Pony_Applejack,
        Pony_PinkiePie,
        Pony_Rarity,
        Pony_Fluttershy,
        Pony_RainbowDash,
        Instructions,
        FinalDoor,
        Monitor_Western,
        Monitor_Northern,
        Monitor_Eastern,
        Monitor_Southern
    }

    /// <summary>
    /// Location switches on these values. TheEnd has no case there, so it adds no commands.
    /// </summary>
    [Serializable]
    public enum LocationID
    {
        Splash,
        Laboratory,
        Outside,
        DarkCave,
        LavaRoom,
        FinalDoor,
        NarrativeCore,
        FinalChoice,
        TheEnd
    }
}
