/*
 * Item is a serializable record of an ID, a display name, a description and a list of permitted
 * command words. ToString returns Name, so a Command targeting an item puts the item's name into
 * its text.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ImprovedXnaGame
{
    [Serializable]
    public class Item
    {
        public ItemID ID;

        public string Name;

        public List<string> PermittedCommands;

        public string Description;

        public bool OnTheOtherSide = false;

        public override string ToString()
        {
            return Name;
        }

        public Item(ItemID id, string name, string description, params string[] permittedCommands)
        {
            this.Name = name;
            this.Description = description;
            this.ID = id;
            // Calling with no trailing arguments passes an empty array, and an explicit null is
            // turned into an empty list. Either way, PermittedCommands is not null after
            // construction.
            if (permittedCommands != null) this.PermittedCommands = new List<string>(permittedCommands);
            else this.PermittedCommands = new List<string>();
        }
    }
}
