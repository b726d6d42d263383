/*
 * Holds security principals (users and groups identified by Windows SIDs) and a list of them.
 * CheckUser in the server module fills this list with the caller and the caller's groups. Items
 * get their name either from the factory methods or by resolving the SID to an account name.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Ais7Sequrity
{
    public class ais7SequrityItem
    {
        public SecurityIdentifier ItemSID { get; protected set; }
        public String ItemName { get; protected set; }
        public bool isGroup { get; protected set; }

        public static ais7SequrityItem CreateGroup(String name, SecurityIdentifier sid)
        {
            ais7SequrityItem item = new ais7SequrityItem();
            item.ItemName = name;
            item.ItemSID = sid;
            item.isGroup = true;
            return item;
        }
        public static ais7SequrityItem CreateUser(String name, SecurityIdentifier sid)
        {
            ais7SequrityItem item = new ais7SequrityItem();
            item.ItemName = name;
            item.ItemSID = sid;
            item.isGroup = false;
            return item;
        }

        public int itemId = -1;

        /// <summary>
        /// The name comes from translating the SID to an NTAccount, so a SID that cannot be mapped
        /// makes this constructor throw. The item is marked as a user.
        /// </summary>
        public ais7SequrityItem(SecurityIdentifier sid)
        {
            ItemSID = sid;
            ItemName = sid.Translate(typeof(NTAccount)).ToString();
            isGroup = false;
        }

        public ais7SequrityItem()
        {
        }
    }

    public class ais7SecurityItems : List<ais7SequrityItem>
    {
        /// <summary>
        /// Searches the list linearly by SID value. If no item matches, a new item is built by SID
        /// translation and appended, so reading this indexer can grow the list.
        /// </summary>
        public ais7SequrityItem this[SecurityIdentifier sid]
        {
            get
            {
                foreach (ais7SequrityItem item in this)
                    if (item.ItemSID == sid)
                        return item;

                ais7SequrityItem newItem = new ais7SequrityItem(sid);
                this.Add(newItem);
                return newItem;
            }
        }

        /// <summary>
        /// Appends the item without checking for an existing entry with the same SID. AddGroup
        /// behaves the same way.
        /// </summary>
        public ais7SequrityItem AddUser(string name, SecurityIdentifier sid)
        {
            ais7SequrityItem newItem = ais7SequrityItem.CreateUser(name, sid);
            this.Add(newItem);
            return newItem;
        }
        public ais7SequrityItem AddGroup(string name, SecurityIdentifier sid)
        {
            ais7SequrityItem newItem = ais7SequrityItem.CreateGroup(name, sid);
            this.Add(newItem);
            return newItem;
        }
    }
}
