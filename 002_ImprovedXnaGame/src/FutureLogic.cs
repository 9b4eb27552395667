using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace ImprovedXnaGame
{
    public enum FutureID
    {
        LockdownTime,
        CallInCelestia,
        EmpowerRadiance,
        ReturnHome,
        None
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
