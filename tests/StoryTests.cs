/*
 * Plays the story through Player.Run, one location after another, reaching each from a fresh
 * session along the Player paths. The assertions check the text a command writes, the flags, items
 * and inventory of the session, and which commands Offered lists, so they show commands appearing
 * and disappearing as the story moves on.
 */
using System.Linq;
using Xunit;
using static ImprovedXnaGame.Tests.Player;

namespace ImprovedXnaGame.Tests
{
    [Collection("Game")]
    public class StoryTests
    {
        /// <summary>
        /// Read on every access, because StartSession and restore replace the game's session.
        /// </summary>
        static Session Session
        {
            get { return Game.Session; }
        }

        [Fact]
        public void LaboratorySummonsRadianceInTheSpellbooksOrder()
        {
            Game.StartSession();
            Run("begin");
            Assert.Contains("Chaos Storm unlike any seen before", Run("read Equestria Daily Newspaper"));
            // Before the spellbook is read the summoning spell is not offered, though the
            // newspaper can be read.
            Assert.DoesNotContain("cast summoning spell", Offered());
            Run("read Spellbook");
            // Pouring the orange flask first is refused and does not count as the second step.
            Assert.Contains("I wouldn't do that", Run("pour in Orange Flask"));
            Assert.False(Session.Flag_Step2Done);
            Run("pour in Blue Flask", "pour in Orange Flask");
            // With both flasks poured the spell still does nothing until Clover adds the violet
            // liquid.
            Assert.Equal("Nothing happens.", Run("cast summoning spell"));
            Assert.Contains("Clover pours in the violet liquid", Run("talk to Clover the Clever"));
            Assert.Contains("I am Radiance", Run("cast summoning spell"));
            // Once Radiance is summoned, talking to Clover is no longer offered.
            Assert.DoesNotContain("talk to Clover the Clever", Offered());
            Run("go outside");
            Assert.Equal(LocationID.Outside, Session.CurrentLocation.ID);
        }

        [Fact]
        public void OutsideEachSpellLeadsToTheDarkCave()
        {
            // Each spell is its own branch from the same point, so the session restarts for every
            // one.
            foreach (string spell in new[] { "cast weather-control spell", "teleport to the village", "empower the unicorns' force field" })
            {
                Game.StartSession();
                Run(ToOutside);
                Run("comfort Clover the Clever");
                // Comforting Clover can be done once, then it is no longer offered.
                Assert.DoesNotContain("comfort Clover the Clever", Offered());
                Assert.Contains("I'll find you a better place.", Run(spell));
                Assert.Equal(LocationID.DarkCave, Session.CurrentLocation.ID);
            }
        }

        [Fact]
        public void DarkCaveDoorBreaksOnlyWithTheExaminedDiamond()
        {
            Game.StartSession();
            Run(ToOutside);
            Run("cast weather-control spell");
            Assert.Contains("Nopony seems to be", Run("cast sense-life spell"));
            Assert.Contains("Something glitters", Run("cast light spell"));
            Assert.DoesNotContain("cast light spell", Offered());
            // Without the diamond each door command fails, each with its own text.
            Assert.Contains("You need a sharp or hard object.", Run("break Metal Door"));
            Assert.Contains("locked and sealed", Run("open Metal Door"));
            Assert.Contains("magically warded", Run("unlock Metal Door"));
            // The glittering object cannot be picked up until examining it names it as the
            // Glittering Diamond.
            Assert.DoesNotContain("pick up Glittering Object", Offered());
            Run("examine Glittering Object");
            Assert.Contains("eating a sharp diamond", Run("eat Glittering Diamond"));
            Run("pick up Glittering Diamond");
            Assert.Contains("Glittering Diamond", Run("inventory"));
            Assert.Contains("The doors crack open", Run("break Metal Door"));
            // Breaking the door uses up the diamond, leaving the inventory empty.
            Assert.Empty(Session.Inventory);
            Run("think upon Clover");
            Assert.DoesNotContain("think upon Clover", Offered());
            Run("go downwards");
            Assert.Equal(LocationID.LavaRoom, Session.CurrentLocation.ID);
            Assert.Contains("Six ponies from the future", Run("look around"));
        }

        [Fact]
        public void LavaRoomEveryoneCrossesTheRiver()
        {
            Game.StartSession();
            Run(ToLavaRoom);
            // Conjuring the rope is not offered on arrival; it becomes available after the talks
            // below.
            Assert.DoesNotContain("conjure rope", Offered());
            Run("talk to Twilight Sparkle", "talk to Fluttershy");
            Assert.Contains("encourage/lie (The river is just illusory.) Fluttershy", Offered());
            // The wrong encouragement leaves Fluttershy unready and all six items still in the
            // room.
            Run("encourage (I will give you cake.) Fluttershy");
            Assert.False(Session.Flag_FluttershyIsReady);
            Assert.Equal(6, Session.CurrentLocation.Items.Count);
            Run("conjure rope", "pick up Long Rope");
            Assert.Contains("BEST ADVENTURE EVER", Run("talk to Applejack"));
            // Talking to Applejack takes the rope from the inventory and takes Pinkie Pie out of
            // the room.
            Assert.Empty(Session.Inventory);
            Assert.DoesNotContain(Session.CurrentLocation.Items, i => i.ID == ItemID.Pony_PinkiePie);
            // Going down is not offered while anyone is still in the room.
            Assert.DoesNotContain("go downwards", Offered());
            Run("encourage (I believe in you.) Fluttershy", "send Fluttershy, Rainbow Dash and Rarity over", "teleport over and tell Twilight to do the same");
            Assert.Empty(Session.CurrentLocation.Items);
            Run("go downwards");
            Assert.Equal(LocationID.FinalDoor, Session.CurrentLocation.ID);
        }

        [Fact]
        public void FinalDoorOpensByTheInstructionsTrapsAndReset()
        {
            Game.StartSession();
            Run(ToFinalDoor);
            Assert.Contains("button 7: unlocks door 6", Run("examine Instructions"));
            // Buttons outside the instructions set off traps.
            Assert.Contains("lightning bolt", Run("press button 1"));
            Assert.Contains("ball of fire", Run("press button 13"));
            Assert.Contains("open doors are: 1 ", Run("press button 14"));
            // Button 16 locks every door again, so the sequence has to start over from button 14.
            Assert.Contains("All the doors are now locked.", Run("press button 16"));
            Assert.False(Session.Flag_DoorUnlocked_1);
            Assert.Contains("open doors are: 1 2 3 4 5 ", Run("press button 14", "press button 6", "press button 8", "press button 2", "press button 15"));
            Assert.Contains("When all six gates stand open", Run("press button 7"));
            // Once all six doors are open, no button command is offered.
            Assert.DoesNotContain(Offered(), c => c.StartsWith("press button"));
            Run("enter the Narrative Core");
            Assert.Equal(LocationID.NarrativeCore, Session.CurrentLocation.ID);
        }

        [Fact]
        public void NarrativeCoreChosenFutureIsSealed()
        {
            Game.StartSession();
            Run(ToNarrativeCore);
            // A screen can be chosen only after it has been examined.
            Assert.DoesNotContain("Lockdown Time - choose West Screen", Offered());
            Run("examine West Screen");
            Assert.Contains("Chosen future: Seal the timelines", Run("Lockdown Time - choose West Screen"));
            Run("change my choice");
            // Changing the choice keeps the player in the Narrative Core, free to choose another
            // screen.
            Assert.Equal(LocationID.NarrativeCore, Session.CurrentLocation.ID);
            Run("examine South Screen", "Return Home - choose South Screen");
            string ending = Run("cast fateseal spell");
            Assert.Contains("My name is Clover the Clever", ending);
            Assert.Contains("THE END", ending);
        }

        [Fact]
        public void AlwaysThereCommandsWorkAnywhere()
        {
            Game.StartSession();
            Assert.DoesNotContain("look around", Offered());
            Assert.Contains("Most useful commands:", Run("help"));
            Run("begin");
            Assert.Contains("Around you is your laboratory.", Run("look around"));
            Assert.Contains("It contains your most powerful spells", Run("examine Spellbook"));
            // Inventory is not offered here, though it ran in the dark cave once the diamond had
            // been picked up.
            Assert.DoesNotContain("inventory", Offered());
            bool fullscreen = Game.Graphics.IsFullScreen;
            Run("toggle fullscreen");
            Assert.NotEqual(fullscreen, Game.Graphics.IsFullScreen);
            // The second toggle puts the shared game back in its first mode for the tests that
            // follow.
            Run("toggle fullscreen");
            Assert.Equal(fullscreen, Game.Graphics.IsFullScreen);
        }
    }
}
