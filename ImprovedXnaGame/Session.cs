/*
 * Holds the whole mutable state of a parser-driven text adventure and interprets every command the
 * player confirms. UseCommand dispatches on the command word. It flips progress flags, edits the
 * command lists of items, moves items between locations and the inventory, and changes
 * CurrentLocation, writing narrative through WriteLines. WriteLines wraps the text into console
 * lines and notifies the game's main object. GetAvailableCommands then rebuilds the suggestion
 * lists from the current location's items and the flags. The constructor builds every location up
 * front, so saving and restoring swap entire Session instances rather than rebuilding the world.
 */
namespace ImprovedXnaGame
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Auxiliary;
	using Cother;

	/// <summary>
	/// The attribute enables formatter-based serialization of every field below, so the location
	/// graph, the inventory and the console history all travel with a saved session. Any type
	/// stored in these fields has to be serializable as well.
	/// </summary>
	[Serializable]
	public class Session
	{
		/// <summary>
		/// Holds the distinct ToString values of every command passed to UseCommand.
		/// GetAvailableCommands checks it for the plain strings "save" and "restore" to stop
		/// recommending a save once either has been used.
		/// </summary>
		public List<String> UtilizedCommands = new List<String>();
		/// <summary>
		/// The same Discord passage is also written out inline in the weather-control, teleport and
		/// force-field cases of UseCommand. Editing this constant does not change the text those
		/// cases print.
		/// </summary>
		public const String DiscordAppearance1 = @"Then, suddenly, I materialize myself in front of your very eyes.

""Discord!"" you say, ""this is insane. It's impossible for you to have this much power.""

I smile, ""Insane? That I like. Impossible? Don't know the word. You see, some time in the future, three little fillies have given me all the power I needed. And so I've decided to take a little trip through time,"" I look around, ""I don't know how you can like it in here. You know what? I'll find you a better place.""
There's a flash of light.
";
		/// <summary>
		/// Set by "break" once the metal door has been cut open with the Diamond2 item. Together
		/// with Flag_ThoughtUpon1, it controls whether "think upon Clover" is suggested.
		/// </summary>
		public bool Flag_DoorDestroyed;
		/// <summary>
		/// Set only after the lava-room entry text has been printed. From then on,
		/// GetLocationDescription appends the sentence about the six ponies to that room's
		/// description.
		/// </summary>
		public bool Flag_EnteredLavaRoom;
		/// <summary>
		/// The Applejack flag separates the first conversation, which prints her greeting, from
		/// later ones. The Fluttershy, Rainbow Dash and Twilight flags together decide when the
		/// four encourage commands are added to the Fluttershy item.
		/// </summary>
		public bool Flag_ApplejackSpokenTo = false;
		public bool Flag_RaritySpokenTo = false;
		public bool Flag_PinkieSpokenTo = false;
		public bool Flag_TwilightSpokenTo = false;
		public bool Flag_RainbowDashSpokenTo = false;
		public bool Flag_FluttershySpokenTo = false;
		/// <summary>
		/// Set by "conjure rope". Each conjuring adds a new Rope item to the current location.
		/// </summary>
		public bool Flag_RopeConjured = false;
		public bool Flag_FluttershyIsReady = false;
		/// <summary>
		/// These three flags record which groups have crossed the lava river.
		/// Flag_StarSwirlTwilightOver decides which way "go downwards" leads.
		/// </summary>
		public bool Flag_PinkieAndApplejackAcross = false;
		public bool Flag_FluttershyRainbowRarityOver = false;
		public bool Flag_StarSwirlTwilightOver = false;
		/// <summary>
		/// The six flags are the keypad doors, addressed by number through UnlockDoor and LockDoor.
		/// Flag_AllDoorsOpen is set once all six are true after a button press. Nothing in this
		/// class sets it back to false, including the reset button.
		/// </summary>
		public bool Flag_DoorUnlocked_1 = false;
		public bool Flag_DoorUnlocked_2 = false;
		public bool Flag_DoorUnlocked_3 = false;
		public bool Flag_DoorUnlocked_4 = false;
		public bool Flag_DoorUnlocked_5 = false;
		public bool Flag_DoorUnlocked_6 = false;
		public bool Flag_AllDoorsOpen = false;
		/// <summary>
		/// Running count of wrapped console lines. WriteLines and "clear" keep it equal to
		/// ConsoleOutput.Count, and "restore" uses it to position the grey marker and the scroll
		/// offset.
		/// </summary>
		public int ConsoleTotalLines = 0;
		public List<String> ConsoleOutput = new List<string>();
		
		/// <summary>
		/// Items the player carries. "pick up" moves items here, and rope and diamond are removed
		/// again when they are used up.
		/// </summary>
		public List<Item> Inventory = new List<Item>();
		
		/// <summary>
		/// Null until the first EnterLocation call, because the constructor never sets it.
		/// GetAvailableCommands and the location-bound commands dereference it, so a location must
		/// have been entered before either is used.
		/// </summary>
		public Location CurrentLocation;
		/// <summary>
		/// Filled once by the constructor, one entry per LocationID. The Location objects are then
		/// mutated in place (item lists, descriptions), so this dictionary carries most of the
		/// game's progress.
		/// </summary>
		public Dictionary<LocationID, Location> Locations = new Dictionary<LocationID, Location>();
		
		/// <summary>
		/// Flag_SpellbookRead makes the flasks pourable. Step1 to Step4 follow the ritual in a
		/// fixed chain: blue sets Step1; orange needs Step1 and sets Step2; Clover needs Step2 and
		/// sets Step3; the summoning spell needs Step3 and sets Step4. Step3 therefore implies the
		/// first two.
		/// </summary>
		public bool Flag_SpellbookRead = false;
		public bool Flag_Step1Done = false;
		public bool Flag_Step2Done = false;
		public bool Flag_Step3Done = false;
		public bool Flag_Step4Done = false;
		/// <summary>
		/// Set by "comfort Clover the Clever".
		/// </summary>
		public bool Flag_ComfortedClover = false;
		/// <summary>
		/// Set by "cast light spell", the same command that fills the dark cave with its items.
		/// </summary>
		public bool Flag_CastLightSpell = false;
		/// <summary>
		/// Set once "think upon Clover" has been used, which stops that command from being
		/// suggested again.
		/// </summary>
		public bool Flag_ThoughtUpon1 = false;
		/// <summary>
		/// The first "talk to" on any of the six future ponies prints a shared introduction and
		/// sets this flag, so the introduction appears only once.
		/// </summary>
		public bool Flag_SpokeToAtLeastOnePony = false;
		/// <summary>
		/// Stays None until one of the four monitor choices is made. A later choice overwrites it,
		/// and GetLocationDescription reads it for both FinalChoice and TheEnd, so it must be set
		/// before entering those locations.
		/// </summary>
		public FutureID Flag_ChosenFuture = FutureID.None;

		/// <summary>
		/// Runs one player command. Every case mutates fields of this session and writes output;
		/// command words with no case fall to the default and do nothing. Effects of one command
		/// often become visible only through the next GetAvailableCommands call: for example,
		/// reading the spellbook adds "pour in" to the flasks so it starts to be suggested.
		/// </summary>
		public void UseCommand(Command c)
		{
			// Null when the command carries no object or an object that is not an Item. Every
			// branch that needs a target checks for null before using it.
			Item commandItem = c.CommandObject as Item;
			// The command is recorded before dispatch, so even commands that end up doing nothing
			// count as used. Duplicates are skipped, keeping one entry per distinct command
			// string.
			if (!UtilizedCommands.Contains(c.ToString()))
				UtilizedCommands.Add(c.ToString());
			
			switch (c.CommandWord)
			{
				#region special commands
				// Output list and line counter are reset together so they stay aligned. The main
				// game's grey marker goes to -1 and its scroll position and previous count to 0,
				// which puts the empty console in a consistent starting state.
				case "clear":
					ConsoleOutput = new List<String>();
					ConsoleTotalLines = 0;
					ImprovedGame.Main.GreyOutputUntil = -1;
					ImprovedGame.Main.ConsoleOutputCurrentLine = 0;
					ImprovedGame.Main.PreviousConsoleTotalLines = 0;
					break;
				case "toggle fullscreen":
					Root.IsFullscreen = !Root.IsFullscreen;
					break;
				case "help":
					WriteLines(@"This is a parser-based text adventure game. You may not be familiar with this type of game because they are mostly extinct for some twenty years. The principle is that you roleplay an adventure by typing commands and then pressing Enter. You will not need your mouse at all. 

To use a command, type in several letters from it (for example, start typing ""examine"" or ""door""). The suggestion system will automatically find appropriate commands for you to use. Choose among them with arrow keys and then press Enter to confirm your choice. It is impossible to lose the game or become stuck.

Most useful commands:
HELP - Shows this screen.
LOOK AROUND - Gives you a description of the room you're in usually with names of items you can interact with.
SAVE - Saves the game.
RESTORE - Loads last saved game.
EXAMINE - Gives a detailed description of an item or pony.
TALK TO - Initiates a conversation with a pony.

If you don't know what exactly you can do with an item, just type the item's name and a list of options will present itself to you.
Good luck saving Equestria from chaos!");
					break;
				// The saved-session slot is pointed at this live object before the settings are
				// written. What gets persisted is the current state at the moment of saving, and
				// the result of SaveSettings alone picks the message.
				case "save":
					ImprovedGame.Main.SavedSession = this;
					if (Root.SaveSettings())
						WriteLines("Session successfully saved.");
					else
						WriteLines("Save NOT successful. For some reason, I was unable to save your progress.");
					break;
				// Restoring needs both a successful settings load and a non-null saved session.
				// Otherwise the failure message is written on this session, which stays active.
				case "restore":
					if (ApplicationSettingsManagement.LoadSettings(ImprovedGame.Main) && ImprovedGame.Main.SavedSession != null)
					{
						// From here on, output goes to the restored session rather than this one.
						// Setting the grey marker and previous count to its existing line total
						// before writing makes only the new confirmation line fall after the old
						// history.
						ImprovedGame.Main.Session = ImprovedGame.Main.SavedSession;
						ImprovedGame.Main.GreyOutputUntil = ImprovedGame.Main.Session.ConsoleTotalLines;
						ImprovedGame.Main.PreviousConsoleTotalLines = ImprovedGame.Main.Session.ConsoleTotalLines;
						ImprovedGame.Main.Session.WriteLines("Session restored. Type \"look around\" for a quick reminder of where you are.");
						ImprovedGame.Main.ConsoleOutputCurrentLine = Math.Max(0, ImprovedGame.Main.Session.ConsoleTotalLines - ImprovedGame.Main.ConsoleMaxLines);
						// The suggestion lists are rebuilt from the restored state, since the
						// current ones describe the session being replaced.
						ImprovedGame.Main.Session.GetAvailableCommands(out ImprovedGame.Main.AvailableCommands, out ImprovedGame.Main.RecommendedCommands);
					}
					else
						WriteLines("Cannot restore a saved game. Perhaps you didn't save any? (Save your progress using the \"save\" command.)");
					break;
				case "exit":
					ImprovedGame.Main.Exit();
					break;
				#endregion
				#region quick commands

				// The description is built through GetLocationDescription, so it includes the
				// dynamic sentences for items still present and for flags.
				case "look around":
					WriteLines(GetLocationDescription(CurrentLocation));
					break;
				// The description is written first, so the player reads the current text before
				// any in-place change below takes effect.
				case "examine":
					if (commandItem != null)
					{
						WriteLines(commandItem.Description);
						// Examining the Diamond1 item turns it into Diamond2 in place, with new
						// name, description and commands "eat" and "pick up". Only Diamond2 in the
						// inventory lets "break" open the metal door, so this examination is a
						// required step.
						if (commandItem.ID == ItemID.Diamond1)
						{
							commandItem.ID = ItemID.Diamond2;
							commandItem.Name = "Glittering Diamond";
							commandItem.Description = "It is a hard, beautiful and expensive diamond. I think you should eat it so the greedy unicorns won't take it away from you.";
							commandItem.PermittedCommands = new List<String>(new[] { "eat", "pick up" });
						}
						// Examining a monitor adds its choose command. The Contains checks keep
						// repeated examinations from adding duplicates, and the choose commands
						// lead to FinalChoice.
						if (commandItem.ID == ItemID.Monitor_Western && !commandItem.PermittedCommands.Contains("Lockdown Time - choose"))
							commandItem.PermittedCommands.Add("Lockdown Time - choose");
						if (commandItem.ID == ItemID.Monitor_Northern && !commandItem.PermittedCommands.Contains("Call in Celestia - choose"))
							commandItem.PermittedCommands.Add("Call in Celestia - choose");
						if (commandItem.ID == ItemID.Monitor_Eastern && !commandItem.PermittedCommands.Contains("Empower Radiance - choose"))
							commandItem.PermittedCommands.Add("Empower Radiance - choose");
						if (commandItem.ID == ItemID.Monitor_Southern && !commandItem.PermittedCommands.Contains("Return Home - choose"))
							commandItem.PermittedCommands.Add("Return Home - choose");
					}
					break;
				// Moves the item from the current location into the inventory. Removing "pick up"
				// from its command list keeps the command from being suggested again while it is
				// carried.
				case "pick up":
					if (commandItem != null)
					{
						Inventory.Add(commandItem);
						commandItem.PermittedCommands.Remove("pick up");
						CurrentLocation.Items.Remove(commandItem);
						WriteLines("You picked up " + commandItem + ".");
					}
					break;
				// Builds one name per line after the header. GetAvailableCommands only offers this
				// command when the inventory is not empty.
				case "inventory":
					String itemNames = "";
					foreach (Item item in Inventory)
						itemNames += Environment.NewLine + item.Name;
					WriteLines("Your inventory:" + itemNames);
					break;
				// Only the six future ponies go through the conversation logic below. The
				// CloverPhase1 target is handled separately after this block.
				case "talk to":
					if (commandItem != null)
					{
						if (new[] { ItemID.Pony_Applejack, ItemID.Pony_Fluttershy, ItemID.Pony_PinkiePie, ItemID.Pony_RainbowDash, ItemID.Pony_Rarity, ItemID.Pony_Twilight }.Contains(commandItem.ID))
						{
							// usePrefix becomes true only when the shared introduction has just
							// been written. It is then passed as WriteLines' nograying argument
							// for the pony's own reply.
							bool usePrefix = false;
							if (!Flag_SpokeToAtLeastOnePony)
							{
								WriteLines(@"You begin by introducing yourself, ""Hello, everypony, I am -""

""Star Swirl the Bearded"", fills in the violet unicorn. ""I very much look forward to talking to you. You're only the most important conjuror of the preclassical era. There must be tons of spells you can teach --""

""Perhaps we should just concentrate on getting behind that solid door, there?"" the orange earth pony interrupts her.

""Yes,"" you say, ""wait, I am called The Bearded in the future? That's... nevermind.""");
								Flag_SpokeToAtLeastOnePony = true;
								usePrefix = true;
							}
							if (commandItem.ID == ItemID.Pony_Applejack)
							{
								// Holding any Rope item triggers the crossing. Every rope is
								// removed from the inventory, and both Applejack and Pinkie Pie
								// leave the lava room's item list.
								if (Inventory.Find(i => i.ID == ItemID.Rope) != null)
								{
									if (!Flag_ApplejackSpokenTo)
										WriteLines(@"""Name's Applejack, sir,"" the pony said, ""you give me a rope, I could probably use it -- oh, you already have it.""", usePrefix);
									Inventory.RemoveAll(i => i.ID == ItemID.Rope);
									// The condition is evaluated before the flag is set below. It
									// yields true whenever the greeting was printed just above,
									// and otherwise keeps usePrefix.
									WriteLines(@"""Yes, this should do nicely.""

Applejack grabs the rope in her mouth, takes a running start and jumps across the river. She nearly doesn't make it but in the end, she manages to climb to solid ground. With a skill you have not seen before, she throws the rope over, where it effortlessly binds around the pink pony who screams ""YAAAAAY!!! BEST ADVENTURE EVER!!"" as she is pulled onto the other side.", !Flag_ApplejackSpokenTo ? true : usePrefix);
									Flag_ApplejackSpokenTo = true;
									CurrentLocation.Items.RemoveAll(j => j.ID == ItemID.Pony_Applejack || j.ID == ItemID.Pony_PinkiePie);
									Flag_PinkieAndApplejackAcross = true;
								}
								else
								{
									// Without a rope, only the hint is given and the flag is set.
									// The next "talk to" while holding a rope skips the greeting.
									WriteLines(@"""Name's Applejack, sir,"" the pony said, ""you give me a rope, I could probably use it bring at least one pony on the otherside, and myself too.""", usePrefix);
									Flag_ApplejackSpokenTo = true;
								}
							}
							// Four encourage commands are unlocked on the Fluttershy item once she
							// and at least one of Rainbow Dash or Twilight have been spoken to.
							// Checking for the first command before adding guards against adding
							// all four twice.
							if (commandItem.ID == ItemID.Pony_Fluttershy)
							{
								WriteLines(@"""Who are you, lady?"" you ask, but the pony just shakes her head and does not seem to want to respond. If I were you, I'd take it as an offense and throw her into the river. Also, something prevents you from teleporting her across the river.", usePrefix);
								Flag_FluttershySpokenTo = true;
								if (Flag_FluttershySpokenTo)
								{
									if (Flag_RainbowDashSpokenTo || Flag_TwilightSpokenTo)
									{
										if (!commandItem.PermittedCommands.Contains("encourage (I believe in you.)"))
										{
											commandItem.PermittedCommands.Add("encourage (I believe in you.)");
											commandItem.PermittedCommands.Add("encourage (There is no other way.)");
											commandItem.PermittedCommands.Add("encourage (I will give you cake.)");
											commandItem.PermittedCommands.Add("encourage/lie (The river is just illusory.)");
										}
									}
								}
							}
							if (commandItem.ID == ItemID.Pony_PinkiePie)
							{
								WriteLines(@"""HELLO!"" shouts the pink pony, ""are you afraid of dying? Cause I'm afraid of dying, you know, with the lava rising and not stopping and threatening to soon engulf and burn us all so we will all die soon, you know, like, we will be INCINERATED! You like that word? Okay, oh, and do you like CUPCAKES? Do you have cupcakes in the past?""

You see that even if she jumps, she won't be able to get across the river.", usePrefix);
								Flag_PinkieSpokenTo = true;
							}
							// The same unlock is repeated here so the order of conversations does
							// not matter. Whichever of Fluttershy, Rainbow Dash or Twilight
							// completes the condition adds the commands, looking Fluttershy up in
							// the current location.
							if (commandItem.ID == ItemID.Pony_RainbowDash)
							{
								WriteLines(@"""I'm Rainbow Dash, the coolest pegasus from the future. So, how do we defeat Discord?"" she says.

""Do you think you could fly your friends over the river?"" you ask.

""Perhaps, but only with Fluttershy's help, and only one. In this heat, I would be far too tired to transport another one. And I don't think Fluttershy will be brave enough to do this. You might have to encourage her.""", usePrefix);
								Flag_RainbowDashSpokenTo = true;
								Item fluttershy = CurrentLocation.Items.Find(i => i.ID == ItemID.Pony_Fluttershy);
								if (Flag_FluttershySpokenTo)
								{
									if (Flag_RainbowDashSpokenTo || Flag_TwilightSpokenTo)
									{
										if (!fluttershy.PermittedCommands.Contains("encourage (I believe in you.)"))
										{
											fluttershy.PermittedCommands.Add("encourage (I believe in you.)");
											fluttershy.PermittedCommands.Add("encourage (There is no other way.)");
											fluttershy.PermittedCommands.Add("encourage (I will give you cake.)");
											fluttershy.PermittedCommands.Add("encourage/lie (The river is just illusory.)");
										}
									}
								}
							}
							if (commandItem.ID == ItemID.Pony_Rarity)
							{
								WriteLines(@"""My name is Rarity, sir,"" says the unicorn, ""and we would be ever so grateful if you could help us from this ascending column of fiery lava. And quickly, if such a thing is possible, please.""

You sense she won't be able to get across without help.", usePrefix);
								Flag_RaritySpokenTo = true;
							}
							// Unlike the other two copies, this one also refuses to re-add the
							// encourage commands once Fluttershy has been encouraged successfully.
							if (commandItem.ID == ItemID.Pony_Twilight)
							{
								WriteLines(@"""I'm extremely honored to meet you, sir,"" says the unicorn, ""I am Twilight Sparkle.""

""Do you have any ideas, Miss Sparkle?"" you ask. She points her hoof to the orange pony, ""if you conjure a rope, she could use it get herself and Pinkie across. You and I can teleport ourselves. And then, there must be some way that the two pegasi transport Rarity. But of course, you lead. You're much more experienced than I am.""

'Perhaps I am', you think, 'though you must be happier seeing that you have five friends.'", usePrefix);
								Flag_TwilightSpokenTo = true;
								Item fluttershy = CurrentLocation.Items.Find(i => i.ID == ItemID.Pony_Fluttershy);
								if (Flag_FluttershySpokenTo)
								{
									if (Flag_RainbowDashSpokenTo || Flag_TwilightSpokenTo)
									{
										if (!Flag_FluttershyIsReady && !fluttershy.PermittedCommands.Contains("encourage (I believe in you.)"))
										{
											fluttershy.PermittedCommands.Add("encourage (I believe in you.)");
											fluttershy.PermittedCommands.Add("encourage (There is no other way.)");
											fluttershy.PermittedCommands.Add("encourage (I will give you cake.)");
											fluttershy.PermittedCommands.Add("encourage/lie (The river is just illusory.)");
										}
									}
								}
							}
						}
						// Talking to Clover performs ritual step 3 only between steps 2 and 3, and
						// removes the violet flask from the location. At any other time it only
						// gives dialogue. "talk to" is added to Clover by the first spellbook
						// reading.
						if (commandItem.ID == ItemID.CloverPhase1)
						{
							if (Flag_Step2Done && !Flag_Step3Done)
							{
								WriteLines(@"You say, ""Em, Clover? Could you lend me a hoof here please?"".

""Anything, Star. What do you need?"" replies the unicorn.

""Just put the contents of this violet flask into the magic bowl, then I'll summon the avatar.""

As Clover pours in the violet liquid, the solution begins to sparkle.");
								Flag_Step3Done = true;
								CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.VioletFlask);
							}
							else
							{
								WriteLines(@"""I really hope you'll succeed, Star. Because if the avatar can't help us, pegasi might be beyond our help,"" says Clover.

""Don't give up so quickly, Clover. Even if I fail, there's still a lot we can do. I mean, the pegasi have wings. They could just outfly the storm and they'll only lose the buildings.""");
							}
						}
					}
					break;
				// Only the newspaper and the spellbook have reading text; any other target does
				// nothing.
				case "read":
					if (commandItem != null)
					{
						if (commandItem.ID == ItemID.UnicorniaDaily)
						{
							WriteLines(@"Equestria Daily: Chaos Storm unlike any seen before approaches Pegatlantis.

We've all seen storms of chaos before. They appear erratically and unpredictably, wreaking havoc wherever they come. Fortunately for us, these storms are usually localized and after a few hours, they generally disappear, leaving behind a landscape in dire need of repairs.

However, nopony has ever seen before a storm like the one that's currently approaching Pegatlantis. It took form near the ocean a few days (!) ago and unless stopped, it threatens to destroy Pegatlantis completely.

Our specialist on harmony, Mr. Allegro, says that this defies all logic. Discord should not have been capable of producing a storm of this magnitude. 

All ponies near the storm are requested to stay at homes and not panic.");
						}
						if (commandItem.ID == ItemID.Spellbook)
						{
							WriteLines(@"To summon the avatar of friendship, follow these steps in this exact order:

1. Pour any blue solution into a magic bowl.
2. Pour any orange solution into the magic bowl.
3. Ask a friend to pour any violet solution into the magic bowl.
4. Cast a summoning spell.");
							// The first reading unlocks the ritual: all four flasks get "pour in"
							// and Clover gets "talk to". Find must locate all five items in the
							// current location, which holds for the laboratory's initial contents
							// if they have not been removed.
							if (!Flag_SpellbookRead)
							{
								Flag_SpellbookRead = true;
								CurrentLocation.Items.Find(i => i.ID == ItemID.BlueFlask).PermittedCommands.Add("pour in");
								CurrentLocation.Items.Find(i => i.ID == ItemID.OrangeFlask).PermittedCommands.Add("pour in");
								CurrentLocation.Items.Find(i => i.ID == ItemID.VioletFlask).PermittedCommands.Add("pour in");
								CurrentLocation.Items.Find(i => i.ID == ItemID.GreenFlask).PermittedCommands.Add("pour in");
								CurrentLocation.Items.Find(i => i.ID == ItemID.CloverPhase1).PermittedCommands.Add("talk to");
							}
						}
					}
					break;
				#endregion
				#region chocies
				// Each choose command records a future before entering FinalChoice, because that
				// location's description is composed from Flag_ChosenFuture at entry.
				case "Lockdown Time - choose":
					Flag_ChosenFuture = FutureID.LockdownTime;
					EnterLocation(Locations[LocationID.FinalChoice]);
					break;
				case "Call in Celestia - choose":
					Flag_ChosenFuture = FutureID.CallInCelestia;
					EnterLocation(Locations[LocationID.FinalChoice]);
					break;
				case "Empower Radiance - choose":
					Flag_ChosenFuture = FutureID.EmpowerRadiance;
					EnterLocation(Locations[LocationID.FinalChoice]);
					break;
				case "Return Home - choose":
					Flag_ChosenFuture = FutureID.ReturnHome;
					EnterLocation(Locations[LocationID.FinalChoice]);
					break;
				// Returns to the monitors while keeping the last choice, which is overwritten if
				// another future is chosen.
				case "change my choice":
					EnterLocation(Locations[LocationID.NarrativeCore]);
					break;
				// Enters TheEnd, whose text is built entirely from the chosen future plus the
				// closing lines.
				case "cast fateseal spell":
					EnterLocation(Locations[LocationID.TheEnd]);
					break;
				#endregion
				#region narrative core commands
				case "enter the Narrative Core":
					EnterLocation(Locations[LocationID.NarrativeCore]);
					break;
				// Each button calls DoorCombination(unlock, lock) with the pairs written on the
				// Instructions item; 0 means nothing is locked. Buttons 1 and 13 are traps that
				// only print text. Starting from all doors locked, the presses 8, 6, 4, 2, 15, 7
				// open doors 3, 2, 1, 4, 5, 6 in turn, and no later press relocks an earlier door.
				case "press button 1":
					WriteLines(@"A lightning bolt strikes you from the door and you fall over. When you get back on your hooves, you find that you are unharmed. Your personal protective spells hold.");
					break;
				case "press button 2":
					DoorCombination(4, 5);
					break;
				case "press button 3":
					DoorCombination(5, 4);
					break;
				case "press button 4":
					DoorCombination(1, 5);
					break;
				case "press button 5":
					DoorCombination(5, 1);
					break;
				case "press button 6":
					DoorCombination(2, 4);
					break;
				case "press button 7":
					DoorCombination(6, 0);
					break;
				case "press button 8":
					DoorCombination(3, 4);
					break;
				case "press button 9":
					DoorCombination(2, 3);
					break;
				case "press button 10":
					DoorCombination(2, 1);
					break;
				case "press button 11":
					DoorCombination(6, 5);
					break;
				case "press button 12":
					DoorCombination(3, 4);
					break;
				case "press button 13":
					WriteLines(@"A ball of fire strikes you from the door and you fall over. When you extinguish your clothes, you find that, fortunately, you remain unharmed.");
					break;
				case "press button 14":
					DoorCombination(1, 2);
					break;
				case "press button 15":
					DoorCombination(5, 6);
					break;
				case "press button 16":
					// Locks all six doors. Flag_AllDoorsOpen and the gate description are left as
					// they are.
					LockDoor(1); LockDoor(2); LockDoor(3); LockDoor(4); LockDoor(5); LockDoor(6);
					WriteLines("You have reset the mechanism. All the doors are now locked.");
					break;
				#endregion
				#region gate key commands
				// Only narrates and sets the flag. The three ponies were already removed from the
				// room when Fluttershy agreed.
				case "send Fluttershy, Rainbow Dash and Rarity over":
					WriteLines(@"Fluttershy and Rainbow Dash both grab Rarity and gently fly her over the river to the other side. They encounter no problems and Fluttershy is obviously relieved.");
					Flag_FluttershyRainbowRarityOver = true;
					break;
				// Removes only Twilight from the room. The flag set here makes "go downwards" lead
				// to the final door.
				case "teleport over and tell Twilight to do the same":
					WriteLines(@"Your horns briefly emit a purple light and then you both find yourself across the lava river.");
					Flag_StarSwirlTwilightOver = true;
					CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.Pony_Twilight);
					break;
				// Each accepted encouragement marks Fluttershy ready and removes Rainbow Dash,
				// Fluttershy and Rarity from the room's items. The cake option below changes no
				// state, so it can be tried again.
				case "encourage (I believe in you.)":
					WriteLines(@"""I know you can do this, Fluttershy,"" you comfort her, ""you know you are strong and would do anything for your friends. Knowing that, you cannot fail.""

She looks up to you, stares at you for a while and then, silently, she nods. Quietly she whispers: ""I'll try.""

""That's the spirit!"" shouts Rainbow Dash, ""you tell us to go when ready.""");
					Flag_FluttershyIsReady = true;
					CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.Pony_RainbowDash || i.ID == ItemID.Pony_Fluttershy || i.ID == ItemID.Pony_Rarity);
					break;
				case "encourage (There is no other way.)":
					WriteLines(@"""You don't really have a choice, Fluttershy"" you inform her, ""if you can't help Rainbow fly Rarity over, she will remain here and then --""

She looks up to you, ""but...""

""There's really no other way, Fluttershy,"" says Rainbow Dash, ""so get up here and help me.""

After a while she stands up, decided. ""I will do this! I could never look at myself again if I left Rarity behind.""");
					Flag_FluttershyIsReady = true;
					CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.Pony_RainbowDash || i.ID == ItemID.Pony_Fluttershy || i.ID == ItemID.Pony_Rarity);
					break;
				case "encourage (I will give you cake.)":
					WriteLines(@"""If you help get Rarity over"" you tell her, ""I will give you some delicious and moist cake!""

You realize very quickly this avenue won't work. Fluttershy simply shakes her head and remains silent.");
					break;
				case "encourage/lie (The river is just illusory.)":
					WriteLines(@"""Actually, my magic detects the river is but an illusion,"" you lie, ""even if you let go of Rarity, she will be safe.""

You nod to Twilight Sparkle so she remains silent. ""I am absolutely sure about this.""

""In that case,"" says Fluttershy, ""I'm ready.""");
					Flag_FluttershyIsReady = true;
					CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.Pony_RainbowDash || i.ID == ItemID.Pony_Fluttershy || i.ID == ItemID.Pony_Rarity);
					break;
				#endregion
				// Each use adds another Rope item with "pick up", so repeated conjuring leaves
				// several ropes. Applejack's branch removes every rope from the inventory.
				case "conjure rope":
					WriteLines("With but a thought, you conjure a long rope. It lies beneath your hooves on the cave floor. You still have to pick it up.");
					CurrentLocation.Items.Add(new Item(ItemID.Rope, "Long Rope", "It has been suggested to you that Applejack might jump to the other side and then use this rope to bring across one of her friends.", "pick up"));
					Flag_RopeConjured = true;
					break;
				// The outcome depends on whether Star Swirl and Twilight have crossed. If so, this
				// ends the lava room and enters FinalDoor; otherwise it is the first descent into
				// LavaRoom.
				case "go downwards":
					if (Flag_StarSwirlTwilightOver)
					{
						WriteLines(@"You lock the solid doors behind yourself as you descend and can feel how the rising lava smashes against them. But the doors hold and you are safe. Then, all of sudden, your six visitors from the future disappear only to be replaced by - you guessed it - me!

""Oh, it would be too easy from now on,"" I mock you, ""plus, I have a little labyrinth prepared for them in the future. As for you, your only way outside is cut. So, enjoy being buried in the middle of Equestria under miles of rock. Me, I have some chaos to wreak.""");
						EnterLocation(Locations[LocationID.FinalDoor], true);
					}
					else
					{
						WriteLines(@"When you walk down the stairwell behind the metal door, you enter a huge room.");
						EnterLocation(Locations[LocationID.LavaRoom], true);
						WriteLines(@"Then I materialize in front of you, six ponies behind me. ""Hello again, old man,"" I greet you, ""I thought I'd bring you these six fellas from the future. They were somewhat interfering with my plans there. Oh, and may I mention the fact that the lava is rising?"" 

I smile from ear to ear, with but a gesture destroy the upward-leading stairwell and disappear in a puff of smoke.", true);
						// The flag is set after the entry description has been printed, so the
						// sentence about the six ponies appears from the next description onward,
						// alongside Discord's text.
						Flag_EnteredLavaRoom = true;
					}
					break;
				// Only narrates and sets the flag, which removes this command from the
				// suggestions.
				case "think upon Clover":
					WriteLines(@"'I have dedicated my entire life to the study of magic and invention of spells. This way I have helped countless ponies, improved their life and made them happy. But in the end, it was the time I spent with Clover that I enjoyed the most. Which brings me to the one question I don't know answer for: was all the study worth it? If I made friends rather than push the boundaries of knowledge, would I have lived a happier life? And would that be a good thing?'");
					Flag_ThoughtUpon1 = true;
					break;
				// The commands from here to "unlock" are flavor responses that change no state.
				case "eat":
					WriteLines(@"If I were mean, I'd let you do it. But because I'm nice like that, I'll just tell you that eating a sharp diamond isn't the best idea ever. Also, it would make for an awfully short and boring story.");
					break;
				case "open":
					WriteLines(@"It is locked and sealed. Your feeble old hands cannot open it.");
					break;
				case "unlock":
					WriteLines(@"You cast an Alohomora spell, but the door is magically warded. The unicorns who made it probably wanted nothing to come to the surface from the depths.");
					break;
				// Requires the Diamond2 item in the inventory. Success consumes it, rewrites the
				// cave description without the dark-cave wording, and removes the targeted door
				// item from the location.
				case "break":
					if (Inventory.Find(i => i.ID == ItemID.Diamond2) != null)
					{
						WriteLines(@"You cast a fast-rotation spell on the diamond and use it as a chainsaw. The doors crack open and reveal a dark passage leading downwards.");
						Flag_DoorDestroyed = true;
						CurrentLocation.Description = @"You are in a small pony-made cavern without sunlight. There used to be an upwards-leading tunnel but it seems to have been destroyed on purpose.";
						Inventory.RemoveAll(i => i.ID == ItemID.Diamond2);
						CurrentLocation.Items.Remove(commandItem);
					}
					else
						WriteLines("That's a good idea, but your spells nor your physical strength (or should I say, weakness) are not sufficient to open it. You need a sharp or hard object.");
					break;
				case "cast sense-life spell":
					WriteLines(@"Nopony seems to be in your immediate vicinity. Clover was most definitely not teleported with you and may now be at my mercy -- then again, you all are.");
					break;
				// Lighting the cave replaces its description and adds the writings, the Diamond1
				// item and the metal door. Printing the full description afterwards runs
				// GetLocationDescription, which now appends the glitter and door sentences.
				case "cast light spell":
					WriteLines(@"Your horn begins to glow and illuminates the entire area.");
					Flag_CastLightSpell = true;
					CurrentLocation.Description = @"You are in a small pony-made cavern without sunlight. There used to be an upwards-leading tunnel but it seems to have been destroyed on purpose. Something is written on the stone walls.";
					CurrentLocation.Items.Add(new Item(ItemID.Writings, "Writings", @"To all unicorns: This section of the mines contains a minimal amount of gemstones and is much too close to the core. It is now condemned and sealed.", null));
					CurrentLocation.Items.Add(new Item(ItemID.Diamond1, "Glittering Object", "It is a polished diamond, very beautiful and very expensive. Unicorns will likely want to take it away from you. Perhaps you want to eat it so nopony else can have it?", null));
					CurrentLocation.Items.Add(new Item(ItemID.MetalDoor, "Metal Door", "It seems to lead further down, however, it is sealed shut.", "open", "unlock", "break"));
					WriteLines(GetLocationDescription(CurrentLocation), true);
					break;
				// The opening narrative, then the move from the splash screen into the laboratory.
				case "begin":
					WriteLines(
@"You are Star Swirl the Bearded. Equestria has just been founded but is in a state of turmoil under Discord's rule. As Discord's interventions continue to intensify, you decide to call upon your most powerful spell and summon the personification of Friendship to advise you and the rulers of Equestria.
");
					EnterLocation(Locations[LocationID.Laboratory], true);
					break;
				// The three outside actions differ only in their first paragraph. Each ends with
				// the Discord passage and the move to the dark cave.
				case "cast weather-control spell":
					WriteLines(
@"You cast a storm-cancelling spell of your own invention but it fizzles.

Then, suddenly, I materialize myself in front of your very eyes.

""Discord!"" you say, ""this is insane. It's impossible for you to have this much power.""

I smile, ""Insane? That I like. Impossible? Don't know the word. You see, some time in the future, three little fillies have given me all the power I needed. And so I've decided to take a little trip through time,"" I look around, ""I don't know how you can like it in here. You know what? I'll find you a better place.""
There's a flash of light.
");
					EnterLocation(Locations[LocationID.DarkCave], true);
					break;
				case "teleport to the village":
					WriteLines(
@"The force field may not be strong enough to withhold the storm, but it is sufficient to prevent your teleportation attempts. You think of another way to get in.

Then, suddenly, I materialize myself in front of your very eyes.

""Discord!"" you say, ""this is insane. It's impossible for you to have this much power.""

I smile, ""Insane? That I like. Impossible? Don't know the word. You see, some time in the future, three little fillies have given me all the power I needed. And so I've decided to take a little trip through time,"" I look around, ""I don't know how you can like it in here. You know what? I'll find you a better place.""
There's a flash of light.
");
					EnterLocation(Locations[LocationID.DarkCave], true);
					break;
				case "empower the unicorns' force field":
					WriteLines(
@"The force field grows stronger. Perhaps now it will hold and protect the unicorns. You think about what to do next.

Then, suddenly, I materialize myself in front of your very eyes.

""Discord!"" you say, ""this is insane. It's impossible for you to have this much power.""

I smile, ""Insane? That I like. Impossible? Don't know the word. You see, some time in the future, three little fillies have given me all the power I needed. And so I've decided to take a little trip through time,"" I look around, ""I don't know how you can like it in here. You know what? I'll find you a better place.""
There's a flash of light.
");
					EnterLocation(Locations[LocationID.DarkCave], true);
					break;
				// Only narrates and sets the flag.
				case "comfort Clover the Clever":
					WriteLines(
@"""I'm positive the force field will hold,"" you lie, ""unicorns are strong."" 

You don't even mention the fact that the unicorns inside will probably turn against each other soon.");
					Flag_ComfortedClover = true;
					break;
				// The move outside; its description is static.
				case "go outside":
					EnterLocation(Locations[LocationID.Outside]);
					break;
				// Step3 can only be set after steps 1 and 2, so checking it alone enforces the
				// whole ritual order. Success sets Step4 and removes Clover from the laboratory.
				case "cast summoning spell":
					if (Flag_Step3Done)
					{
						WriteLines(@"The magic bowl transforms into a sphere of pure energy which then takes shape of a small earth pony.

""I am Radiance, the personification of friendship,"" she says, ""a direct opposite of Discord. Now, listen to me, Star Swirl. Very soon, things will no longer make sense, anywhere and anytime. Discord's powers grow in the future and by extension, now. Whatever happens, you must go to the center of the world or as near as possible and locate the Narrative Core. You will understand later.

""But for now, remember this: Find the Narrative Core. Nothing else matters. If you fail, Discord's powers will grow limitless and he will never be stopped. For the sake of everypony, you must succeed.""

Radiance doesn't wait for a reply and disappears into thin air. At that point, Clover screams at you: ""Star, come outside, quick. You must see this!""");
						Flag_Step4Done = true;
						CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.CloverPhase1);
					}
					else
						WriteLines("Nothing happens.");
					break;
				// Blue always succeeds and sets Step1. Orange needs Step1. Green and violet only
				// print warnings, because the violet solution has to be poured by Clover through
				// "talk to".
				case "pour in":
					if (commandItem != null)
					{
						if (commandItem.ID == ItemID.BlueFlask)
						{
							CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.BlueFlask);
							Flag_Step1Done = true;
							WriteLines("You have poured the blue solution into the magic bowl.");
						}
						if (commandItem.ID == ItemID.OrangeFlask)
						{
							if (Flag_Step1Done)
							{
								CurrentLocation.Items.RemoveAll(i => i.ID == ItemID.OrangeFlask);
								Flag_Step2Done = true;
								WriteLines("You have poured the orange solution into the magic bowl. It has taken on all colors of the rainbow.");
							}
							else
								WriteLines("I wouldn't do that if I ever you. Though, if you want to doom everypony, go ahead and pour it in.");
						}
						if (commandItem.ID == ItemID.GreenFlask)
						{
							WriteLines("I wouldn't do that if I ever you. Though, if you want to doom everypony, go ahead and pour it in.");
						}
						if (commandItem.ID == ItemID.VioletFlask)
						{
							WriteLines("While I am sure you just love yourself, I don't think the magic will consider you to be your friend.");
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Applies one keypad press. The unlock comes first and the optional lock second, and only
		/// then is the all-open check made. A press that opens the last door but locks another
		/// therefore does not complete the puzzle. Example: with doors 1 and 2 open,
		/// DoorCombination(6, 0) opens 6 and reports "1 2 6 ".
		/// </summary>
		void DoorCombination(int unlock, int lockdoor)
		{
			UnlockDoor(unlock);
			if (lockdoor != 0)
				LockDoor(lockdoor);
			if (Flag_DoorUnlocked_1 && Flag_DoorUnlocked_2 && Flag_DoorUnlocked_3 && Flag_DoorUnlocked_4 && Flag_DoorUnlocked_5 && Flag_DoorUnlocked_6)
				Flag_AllDoorsOpen = true;

			// The status lines list the open doors in ascending order, each followed by a space.
			WriteLines("You have unlocked door number " + unlock + ".");
			if (lockdoor != 0)
				WriteLines("You have locked door number " + lockdoor + ".", true);
			WriteLines("Currently, open doors are: " + (Flag_DoorUnlocked_1 ? "1 " : "") + (Flag_DoorUnlocked_2 ? "2 " : "") + (Flag_DoorUnlocked_3 ? "3 " : "") + (Flag_DoorUnlocked_4 ? "4 " : "") + (Flag_DoorUnlocked_5 ? "5 " : "") + (Flag_DoorUnlocked_6 ? "6 " : ""), true);
			// Once the latch is set, every later press repeats the victory text and the gate
			// description stays on the open-gate wording.
			if (Flag_AllDoorsOpen)
			{
				WriteLines(
@"The gate before you slides to the side, then the gate behind, then again and again and again and again. When all six gates stand open, you may enter the Narrative Core and finally discover what it is Radiance wanted you to find. 

I know that I am beaten. I knew from the outset that Discord could never really triumph over Friendship. You, Star Swirl, have managed to pass tests of cooperation, ingenuity and skill. When you enter the core and pick your choice, know that I am happy to have been defeated by such a clever foe.",
true);
				CurrentLocation.Description =
@"Before you are six open gates and the way is free to enter the Narrative Core.";
			}
		}

		/// <summary>
		/// Maps a door number to its flag. Numbers outside 1 to 6, including the 0 that means "lock
		/// nothing", are ignored.
		/// </summary>
		void LockDoor(int lockdoor)
		{
			switch (lockdoor)
			{
				case 1: Flag_DoorUnlocked_1 = false; break;
				case 2: Flag_DoorUnlocked_2 = false; break;
				case 3: Flag_DoorUnlocked_3 = false; break;
				case 4: Flag_DoorUnlocked_4 = false; break;
				case 5: Flag_DoorUnlocked_5 = false; break;
				case 6: Flag_DoorUnlocked_6 = false; break;
				default: break;
			}
		}

		/// <summary>
		/// The mirror of LockDoor; out-of-range numbers change nothing.
		/// </summary>
		void UnlockDoor(int unlock)
		{
			switch (unlock)
			{
				case 1: Flag_DoorUnlocked_1 = true; break;
				case 2: Flag_DoorUnlocked_2 = true; break;
				case 3: Flag_DoorUnlocked_3 = true; break;
				case 4: Flag_DoorUnlocked_4 = true; break;
				case 5: Flag_DoorUnlocked_5 = true; break;
				case 6: Flag_DoorUnlocked_6 = true; break;
				default: break;
			}
		}

		/// <summary>Returns Description of location. References session flags to change as necessary.</summary>
		public String GetLocationDescription(Location loc)
		{
			// Starts from the stored description, which some commands overwrite. Sentences are
			// then appended according to items still present or flags, so the text follows
			// removals without anyone rewriting it.
			String s = loc.Description;
			switch (loc.ID)
			{
				case LocationID.Laboratory:
					// The Clover sentence disappears once the summoning spell removes the
					// CloverPhase1 item.
					if (loc.Items.Find(i => i.ID == ItemID.CloverPhase1) != null)
						s += " Next to the door stands your student and friend, Clover the Clever.";
					break;
				case LocationID.DarkCave:
					// Before the light spell neither item exists, so the dark description is
					// returned unchanged.
					if (loc.Items.Find(i => i.ID == ItemID.Diamond1) != null)
						s += " Something glitters at the far end of the room.";
					if (loc.Items.Find(i => i.ID == ItemID.MetalDoor) != null)
						s += " There is a locked metal door probably leading further downstairs.";
					break;
				case LocationID.LavaRoom:
					if (Flag_EnteredLavaRoom)
						s += " Six ponies from the future, each of a different skin color are near you, looking confused.";
					break;
				// With no future chosen, nothing is appended.
				case LocationID.FinalChoice:
					switch (Flag_ChosenFuture)
					{
						case FutureID.CallInCelestia:
							s += Environment.NewLine + "Chosen future: Call in the royal pony sisters to save Equestria.";
							break;
						case FutureID.EmpowerRadiance:
							s += Environment.NewLine + "Chosen future: Empower the avatar of Friendship, forcing feelings of friendship and tolerance on everypony.";
							break;
						case FutureID.LockdownTime:
							s += Environment.NewLine + "Chosen future: Seal the timelines, preventing time travel for all eternity.";
							break;
						case FutureID.ReturnHome:
							s += Environment.NewLine + "Chosen future: Be returned to your laboratory and live happy ever after, leaving the future ponies to handle Discord themselves.";
							break;
					}
					break;
				// The base description of TheEnd is empty, so the epilogue for the chosen future
				// is the whole text before the closing lines.
				case LocationID.TheEnd:
					switch (Flag_ChosenFuture)
					{
						case FutureID.CallInCelestia:
							s += Environment.NewLine + @"""My name is Celestia. I'd like to say a few words.
When I arrived with my sister a few years ago at the calling of Star Swirl the Bearded, we rejoiced, for while his sacrifice was great, it permitted us to exile Discord from Equestria forever. I was most happy.

Little did I knew that just a few years later, I'd have to exile my own sister as though she was as malevolent as Discord. I blame nopony but myself for this. Even now, I know it will take over a thousand years for Luna to be brought back to us - to me.

But do not worry, citizens of Equestria. I will not trouble you with my sorrow. The day/night cycle shall remained unperturbed and I will ensure harmony rules over Equestria for always.""";
							break;
						case FutureID.EmpowerRadiance:
							s += Environment.NewLine + @"""My name is Radiance. I'd like to address everypony, please.
Today, you rejoice, for harmony has come to rule in flesh over Equestria. You will not stop rejoicing for laughter is now ingrained in your very bodies. But please, listen to me for a while.

You must realize that when Star Swirl the Bearded chose me to come to Equestria, you have lost part of your freedom. While you may feel that greed, treason and cruelty have no place in Equestria - as it is now - the possibility to engage in these was always yours until I took it away.

It is a great loss, but I have no apology to make. You may not be free, but you will be happy and Equestria will be better for it.""";
							break;
						case FutureID.LockdownTime:
							s += Environment.NewLine + @"""My name is Twilight Sparkle. Everypony, please listen to me.
If we defeated Discord a few days ago, it was not only because of our friendship, but also because of Star Swirl the Bearded who saved our lives so many years ago. In the end, he chose to save Equestria by locking down the temporal strands of the fabric of the universe.

What this means is that from now on, our future is predetermined. There is no longer a way to change time, no longer a way to alter our past or our future. But our actions still have meaning. While the future is already known to some, it is still shaped by who are we and who we choose to be.

With that said, I agree wholeheartedly with Star Swirl's choice and would not have chosen otherwise myself.""";
							break;
						case FutureID.ReturnHome:
							s += Environment.NewLine + @"""My name is Clover the Clever and I want to say that Star Swirl was a great stallion.

He was like a father to me. The first half of his life, he dedicated to magical research and through his study, ponies have gained many tools and spells they today take for granted. The other half of his life, he opened himself up and became a different pony. I'd never seen him happier before.

The message he would want to pass on is that, no matter the difficulties Discord's rule imposes, you may live a good life regardless of your choice, whether you dedicate it to ""pushing the boundaries of knowledge"" or you live it as a simple pony. But in these times, whatever you choose, remember to keep the Fire of Friendship strong, as Star Swirl had always done.""";
							break;
					}
					// The closing block is appended whatever the chosen future, including None.
					s = s + Environment.NewLine + Environment.NewLine + @"THE END" + Environment.NewLine + Environment.NewLine + @"Thank you for playing Star Swirl's Parser-Based Pony Adventure. I hope you enjoyed it. Please send me any feedback either via My Little Game Jam or to feedback@game.example.";
					break;
				default:
					break;
			}
			return s;
		}

		/// <summary>
		/// Switches the location and prints its composed description. The suggestion lists are not
		/// rebuilt here.
		/// </summary>
		public void EnterLocation(Location location, Boolean nograying = false)
		{
			this.CurrentLocation = location;
			WriteLines(GetLocationDescription(this.CurrentLocation), nograying);
		}

		public void WriteLines(String text, Boolean nograying = false)
		{
			// The text is wrapped to the console's inner rectangle using the console font, and the
			// counter grows by the number of wrapped lines, not by newlines in the input. The main
			// game is then told lines were added, with the nograying value passed through.
			var lines = Primitives.GetLines(text, ImprovedGame.rectConsoleTopInner, Library.FontConsoleNormal);
			ConsoleTotalLines += lines.Count;
			ConsoleOutput.AddRange(lines);
			ImprovedGame.Main.LinesAdded(nograying);
		}

		/// <summary>
		/// Builds both lists from scratch on every call. The location's own special commands come
		/// first, then item commands, then flag-driven and general ones. All commands not added to
		/// recommendedCommands are only available.
		/// </summary>
		public void GetAvailableCommands(out List<Command> availableCommands, out List<Command> recommendedCommands)
		{
			availableCommands = new List<Command>();
			recommendedCommands = new List<Command>();
			
			Location location = this.CurrentLocation;
			List<Command> specialAvailable, specialRecommended;

			location.GetSpecialCommands(this, out specialAvailable, out specialRecommended);
			availableCommands.AddRange(specialAvailable);
			recommendedCommands.AddRange(specialRecommended);

			// Recommended only between reading the spellbook and the first successful pour. It is
			// built from a single string with no item attached.
			if (Flag_SpellbookRead && !Flag_Step1Done)
				recommendedCommands.Add(new Command("pour in blue flask"));

			foreach (Item item in location.Items)
			{
				// A copy is made so that adding "examine" does not change the item's own list.
				// Every item in the location therefore always offers examine plus its current
				// command words.
				List<String> commandWords = new List<String>(item.PermittedCommands);
				commandWords.Add("examine");
				foreach (String commandWord in commandWords)
					availableCommands.Add(new Command(commandWord, item));
			}
			// Offered only after the metal door is broken and until the thought has been used
			// once.
			if (Flag_DoorDestroyed && !Flag_ThoughtUpon1)
				availableCommands.Add(new Command("think upon Clover"));
			if (Inventory.Count > 0)
				availableCommands.Add(new Command("inventory"));
			
			// The splash screen offers no "look around" or "save". Elsewhere, "save" is
			// recommended until "save" or "restore" has been used at least once.
			if (location.ID != LocationID.Splash)
			{
				availableCommands.Add(new Command("look around"));
				availableCommands.Add(new Command("save"));
				if (!UtilizedCommands.Contains("save") && !UtilizedCommands.Contains("restore"))
					recommendedCommands.Add(new Command("save"));
			}

			// These five are added in every location, including the splash screen.
			availableCommands.Add(new Command("restore"));
			availableCommands.Add(new Command("exit"));
			availableCommands.Add(new Command("toggle fullscreen"));
			availableCommands.Add(new Command("clear"));
			availableCommands.Add(new Command("help"));
		}

		/// <summary>
		/// Builds every location and its starting items into Locations but does not enter any, so
		/// "begin" or "restore" has to set CurrentLocation. The arguments after an item's
		/// description are its initial command words. Items given null start without the commands
		/// that later actions add.
		/// </summary>
		public Session()
		{
			Location splash = new Location(LocationID.Splash, @"Welcome to Star Swirl's Parser-Based Pony Adventure. You and I will have much fun together - well, at least ''I'' will have fun. But you'll learn about me later. For now, type ""begin"" to start the adventure or ""restore"" to load your previous (futile) attempt. Command suggestions are always listed below the input box and you may scroll through them with arrow keys.

Commands that work always are ""save"" to save your adventure to disk, ""help"" to get some more advice, ""look around"" to, you know, look around and ""exit"" to quit the game.

So let's play, puny pony, and see if you have what it takes to defeat CHAOS!!!!");

			// The splash screen has no items; its only commands come from the general list and the
			// location's special commands.
			Locations.Add(LocationID.Splash, splash);

			// The laboratory holds the ritual items. The flasks and Clover are given null here and
			// receive "pour in" and "talk to" when the spellbook is first read.
			Location laboratory = new Location(LocationID.Laboratory, @"Around you is your laboratory. There is a number of magical and scientific instruments laying around. A spellbook lies on the table, a copy of Equestria Daily lies on the floor and a violet flask, a blue one, an orange one and a green one lie scattered around. A magical bowl is in the center of the room.");
			laboratory.Items.Add(new Item(ItemID.Spellbook, "Spellbook", "It contains your most powerful spells, chief among them a spell to summon the avatar of friendship.", "read"));
			laboratory.Items.Add(new Item(ItemID.UnicorniaDaily, "Equestria Daily Newspaper", "Headline: Chaos Storm unlike any seen before approaches Pegatlantis. You might want to \"read\" it.", "read"));
			laboratory.Items.Add(new Item(ItemID.VioletFlask, "Violet Flask", "A vessel containing violet liquid. At some point, you might want to \"pour\" it into the bowl.", null));
			laboratory.Items.Add(new Item(ItemID.BlueFlask, "Blue Flask", "A vessel containing blue liquid. At some point, you might want to \"pour\" it into the bowl.", null));
			laboratory.Items.Add(new Item(ItemID.OrangeFlask, "Orange Flask", "A vessel containing orange liquid. At some point, you might want to \"pour\" it into the bowl.", null));
			laboratory.Items.Add(new Item(ItemID.GreenFlask, "Green Flask", "A vessel containing green liquid. At some point, you might want to \"pour\" it into the bowl.", null));
			laboratory.Items.Add(new Item(ItemID.CloverPhase1, "Clover the Clever", "Your faithful student, Clover the Clever. I think she is jealous of you. Be prudent around her.", null));

			Locations.Add(LocationID.Laboratory, laboratory);

			// Outside has no items, so what can be done here comes from the location's special
			// commands and the general list.
			Location outside = new Location(LocationID.Outside, @"You are outside your home, Clover standing next to you. Three unicorn villages are in sight, as always, but a massive black cloud with roiling thunderstorms approaches from the east and will arrive over the first village in a matter of minutes. The villagers have already put up a force field but you suspect it won't hold.

""What can we do, Star?"" asks Clover, ""there must be something.""");

			Locations.Add(LocationID.Outside, outside);

			// The dark cave starts empty; "cast light spell" adds its items and replaces this
			// description.
			Location darkCave = new Location(LocationID.DarkCave, @"You are inside a dark cave. It's pitch black around here, but you know Clover was not teleported along. You are alone.");

			Locations.Add(LocationID.DarkCave, darkCave);

			// The six future ponies each start with "talk to". Conversations and crossings remove
			// them from this list as the river puzzle progresses.
			Location lavaRoom = new Location(LocationID.LavaRoom, @"You are in a huge room. A lava river, about five meters wide, separates the two parts of the room. On the other side, there is a strong, but open door. The passage behind leads further downstairs.");
			lavaRoom.Items.Add(new Item(ItemID.Pony_Twilight, "Twilight Sparkle", "A violet unicorn from the future. She looks smart and might be able to give you advice.", "talk to"));
			lavaRoom.Items.Add(new Item(ItemID.Pony_Applejack, "Applejack", "An orange earth pony from the future. She looks like she could jump over the river without help of magic.", "talk to"));
			lavaRoom.Items.Add(new Item(ItemID.Pony_PinkiePie, "Pinkie Pie", "A pink earth pony from the future. A little hyperactive.", "talk to"));
			lavaRoom.Items.Add(new Item(ItemID.Pony_Rarity, "Rarity", "A white unicorn from the future. She doesn't look like much of a help in this scenario.", "talk to"));
			lavaRoom.Items.Add(new Item(ItemID.Pony_Fluttershy, "Fluttershy", "A yellow pegasus from the future. You worry she might not be brave enough to fly across the river.", "talk to"));
			lavaRoom.Items.Add(new Item(ItemID.Pony_RainbowDash, "Rainbow Dash", "A cyan pegasus from the future. On her own and in this heat, she won't be able to fly everypony across the river, though she should be able to fly over easily herself.", "talk to"));

			Locations.Add(LocationID.LavaRoom, lavaRoom);

			// The button table in this instructions text is the player's only guide to the keypad,
			// while the actual pairs live in the press-button cases of UseCommand.
			Location finalDoor = new Location(LocationID.FinalDoor, @"You stand in front of a massive solid gate made from an unrecognizable material. A keypad is engraved in the gate and there are some instructions next to it.");
			finalDoor.Items.Add(new Item(ItemID.Instructions, "Instructions", @"To gain access to the Narrative Core, you must unlock all six doors. If you make a mistake, make sure to press the Reset button.

button 1: trap
button 2: unlocks lock 4, locks door 5
button 3: unlocks door 5, locks door 4
button 4: unlocks door 1, locks door 5
button 5: unlocks door 5, locks door 1
button 6: unlocks door 2, locks door 4
button 7: unlocks door 6
button 8: unlocks door 3, locks door 4
button 9: unlocks door 2, locks door 3
button 10: unlocks door 2, locks door 1
button 11: unlocks door 6, locks door 5
button 12: unlocks door 3, locks door 4
button 13: trap
button 14: unlocks door 1, locks door 2
button 15: unlocks door 5, locks door 6
button 16: reset (locks all doors)", null));
			// The gate item has no command words; the gate opens only through the keypad logic in
			// DoorCombination.
			finalDoor.Items.Add(new Item(ItemID.FinalDoor, "Gate", "You cannot bypass the gate in any way except by solving the instructions puzzle. It is made from an alloy of indestructible metal you have not seen before.", null));

			Locations.Add(LocationID.FinalDoor, finalDoor);

			// Each monitor starts with no command words. Examining one adds its choose command,
			// which sets Flag_ChosenFuture and enters FinalChoice.
			Location narrativeCore = new Location(LocationID.NarrativeCore, @"You stand in a medium-sized oval room with four colorful screens. As you watch the images, you realize these are four different futures, four different ways the life in Equestria may continue and it is you, a single pony, cut off from the surface, who must decide what shall come to pass. 

The storms of chaos and Discord will be eliminated in every future but still, each way is fundamentally different from all other. Choose carefully, for the fate of Equestria is in your hooves.

Using the ""save"" command might also be appropriate at this time.");
			narrativeCore.Items.Add(new Item(ItemID.Monitor_Western, "West Screen", @"Viewed Future:
You expend your lifeforce to lock down the timeline forever! The narrative, from now, will be fixed. Time travel and time stopping will not ever be possible again, not even Discord will be able to use them, because while he's outside the logic, he still has to obey the rules of storyline.

Without the power to travel through time, Discord will be isolated and weak. In the future, Twilight Sparkle and her Ponyville friends will encase him in stone and life in Equestria will continue with harmony.

Star Swirl the Bearded wing will never be constructed because time spells will not exist but a statue representing Sacrifice with your likeness will be erected in Canterlot Gardens.", null));
			narrativeCore.Items.Add(new Item(ItemID.Monitor_Northern, "North Screen", @"Viewed Future:
You expend your lifeforce to reach beyond the existing narrative and call upon Princess Celestia and Princess Luna to come sooner than predicted. Elements of Harmony will be used simultaneously in your time and in the future (insofar as the word ""simultaneously"" makes sense in the context) to exile Discord forever.

In addition, the premature arrival of the royal pony sisters will bring harmony and friendship to Equestria hundreds of years prior to the original timeline. On the other hand, this also means Luna will be exiled to the moon much earlier and her imprisonment will last that much longer.

Your heroic sacrifice and instrumental role in the defeat of Discord shall be immortalized when your name will be given to one of the most secure sections of the Canterlot Archives - the Star Swirl the Bearded wing.", null));
			narrativeCore.Items.Add(new Item(ItemID.Monitor_Eastern, "East Screen", @"Viewed Future:
You transfer your lifeforce to Radiance, the personification of Friendship and so empower her to descend to Equestria in flesh. As friendship is much stronger than discord, she will defeat Discord immediately and restore happiness across the land.

However, the royal pony sisters will never become rulers of Equestria as Radiance assumes the position herself in the name of greater good. Her awesome powers will enforce the ideals of Harmony - friendship, kindness, generosity, laughter, loyalty and honesty - upon everypony and it will become physically impossible to act or think against these principles.

Time spells will be forbidden in the interest of preserving the status quo of bliss, but your name will be forever remembered as the name of the hero who ushered Equestria into a new golden era.", null));
			narrativeCore.Items.Add(new Item(ItemID.Monitor_Southern, "South Screen", @"Viewed Future:
You refuse to choose a future of Equestria - that responsibility should not fall to a single pony. Instead, you request the Narrative Core to transport you to your laboratory.

You will lose interest in higher magical research and in saving Equestria from Chaos. Instead, you will seek personal happiness. Clover the Clever will introduce you to the world and you will make many friends, ponies, who will make your life complete. You will live a full life but you will never come to terms with the fact that you chose personal gain over the good of Equestria.

Discord will eventually be defeated by Twilight and her pony friends in the future and Celestia and Luna in the present, but hundreds more years will pass in a state of chaos.

Your name will be immortalized in the history books as an inventor of tens of spells per year until, inexplicably, your scientific career came to an end. This is the canonical Friendship is Magic narrative.", null));

			Locations.Add(LocationID.NarrativeCore, narrativeCore);
			
			// The fixed text asks for confirmation. GetLocationDescription appends the chosen
			// future below it on each entry.
			Location finalChoice = new Location(LocationID.FinalChoice, @"You have chosen a future. If you are truly sure this is how you want this adventure to end, cast a fateseal spell. Otherwise, type ""change my choice"".");

			Locations.Add(LocationID.FinalChoice, finalChoice);

			// The empty description makes the composed epilogue and closing lines the only text
			// shown when this location is entered.
			Location theEnd = new Location(LocationID.TheEnd, "");

			Locations.Add(LocationID.TheEnd, theEnd);
		}
	}
}
