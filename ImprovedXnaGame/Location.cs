/*
 * Location is a serializable place with an ID, a description and a list of items.
 * GetSpecialCommands reads the session's flags, without setting any, and builds two separate lists
 * of location-specific commands: those available and those recommended. The recommended list is
 * filled on its own terms, so it can hold commands the available list lacks, such as the
 * laboratory's reading commands.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ImprovedXnaGame
{
    [Serializable]
    public class Location
    {
        public LocationID ID;

        public string Description;

        public List<Item> Items = new List<Item>();

        public Location(LocationID id, string description)
        {
            this.ID = id;
            this.Description = description;
        }

        /// <summary>
        /// Both out lists are newly created on every call, so callers can add to them freely. An ID
        /// with no matching case, like NarrativeCore, returns both lists empty.
        /// </summary>
        internal void GetSpecialCommands(Session session, out List<Command> avails, out List<Command> recomends)
        {
            avails = new List<Command>();
            recomends = new List<Command>();
            switch (ID)
            {
                case LocationID.Splash:
                    avails.Add(new Command("begin"));
                    recomends.Add(new Command("begin"));
                    break;
                case LocationID.Laboratory:
                    // The summoning spell is offered only after the spellbook is read and before
                    // step four is done. Once Flag_Step4Done is set, "go outside" is offered in
                    // its place.
                    if (session.Flag_SpellbookRead && !session.Flag_Step4Done)
                        avails.Add(new Command("cast summoning spell"));
                    if (session.Flag_Step4Done)
                    {
                        avails.Add(new Command("go outside"));
                        recomends.Add(new Command("go outside"));
                    }
                    // These two recommendations are added whatever the flags are, and neither is
                    // put in the available list.
                    recomends.Add(new Command("read spellbook"));
                    recomends.Add(new Command("read Equestria Daily"));
                    break;
                case LocationID.Outside:
                    avails.Add(new Command("cast weather-control spell"));
                    avails.Add(new Command("teleport to the village"));
                    // Comforting Clover is offered until Flag_ComfortedClover is set. The other
                    // three outside commands are offered on every call.
                    if (!session.Flag_ComfortedClover) avails.Add(new Command("comfort Clover the Clever"));
                    avails.Add(new Command("empower the unicorns' force field"));
                    break;
                case LocationID.DarkCave:
                    // The light spell disappears once it has been cast. "go downwards" appears
                    // only after the door is destroyed, and sense-life is always offered.
                    if (!session.Flag_CastLightSpell) avails.Add(new Command("cast light spell"));
                    if (session.Flag_DoorDestroyed)
                    {
                        avails.Add(new Command("go downwards"));
                    }
                    avails.Add(new Command("cast sense-life spell"));
                    
                    break;
                case LocationID.LavaRoom:
                    // The rope needs a talk with Applejack or Twilight and is withdrawn once
                    // conjured. For example, ApplejackSpokenTo true, TwilightSpokenTo false and
                    // RopeConjured false put "conjure rope" in both lists.
                    if (!session.Flag_RopeConjured && (
                              session.Flag_ApplejackSpokenTo
                              || session.Flag_TwilightSpokenTo
                              ))
                    {
                        avails.Add(new Command("conjure rope"));
                        recomends.Add(new Command("conjure rope"));
                    }
                    if (session.Flag_FluttershyIsReady && !session.Flag_FluttershyRainbowRarityOver)
                    {
                        avails.Add(new Command("send Fluttershy, Rainbow Dash and Rarity over"));
                        recomends.Add(new Command("send Fluttershy, Rainbow Dash and Rarity over"));
                    }
                    // Teleporting needs Fluttershy ready and Pinkie and Applejack across. The exit
                    // below needs both crossing flags, so both crossing commands must have taken
                    // effect first.
                    if (session.Flag_FluttershyIsReady && session.Flag_PinkieAndApplejackAcross && !session.Flag_StarSwirlTwilightOver)
                    {
                        avails.Add(new Command("teleport over and tell Twilight to do the same"));
                        recomends.Add(new Command("teleport over and tell Twilight to do the same"));
                    }
                    if (session.Flag_FluttershyRainbowRarityOver && session.Flag_StarSwirlTwilightOver)
                    {
                        avails.Add(new Command("go downwards"));
                        recomends.Add(new Command("go downwards"));
                    }
                    break;
                case LocationID.FinalDoor:
                    // all possible commands should just be button presses
                    if (session.Flag_AllDoorsOpen)
                    {
                        avails.Add(new Command("enter the Narrative Core"));
                    }
                    else
                    {
                        // Until every door is open, sixteen separately numbered button commands
                        // are available, and reading the instructions is only recommended, not
                        // listed as available.
                        recomends.Add(new Command("examine instructions"));
                        avails.Add(new Command("press button 1"));
                        avails.Add(new Command("press button 2"));
                        avails.Add(new Command("press button 3"));
                        avails.Add(new Command("press button 4"));
                        avails.Add(new Command("press button 5"));
                        avails.Add(new Command("press button 6"));
                        avails.Add(new Command("press button 7"));
                        avails.Add(new Command("press button 8"));
                        avails.Add(new Command("press button 9"));
                        avails.Add(new Command("press button 10"));
                        avails.Add(new Command("press button 11"));
                        avails.Add(new Command("press button 12"));
                        avails.Add(new Command("press button 13"));
                        avails.Add(new Command("press button 14"));
                        avails.Add(new Command("press button 15"));
                        avails.Add(new Command("press button 16"));
                    }
                    break;
                case LocationID.NarrativeCore:
                    break;
                // Both final choices are always available and recommended here, with no flag
                // checks.
                case LocationID.FinalChoice:
                    avails.Add(new Command("cast fateseal spell"));
                    avails.Add(new Command("change my choice"));
                    recomends.Add(new Command("cast fateseal spell"));
                    recomends.Add(new Command("change my choice"));
                    break;
            }
        }
    }
}
