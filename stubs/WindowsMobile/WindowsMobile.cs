// Stands in for the Windows Mobile managed assemblies: Microsoft.WindowsMobile.Status (phone
// state notifications), Microsoft.WindowsMobile.PocketOutlook (the device address book) and
// Microsoft.WindowsMobile.Forms (the address-book picker). Only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Microsoft.WindowsMobile.Status
{
    /// <summary>
    /// A system state value; callers only cast numbers to it.
    /// </summary>
    public enum SystemProperty
    {
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class ChangeEventArgs : EventArgs
    {
        public object NewValue { get; }
    }

    /// <summary>
    /// Watches one system state. There is no phone line here, so no state ever changes.
    /// </summary>
    public class SystemState
    {
        public SystemState(SystemProperty property)
        {
        }

        /// <summary>
        /// Never raised.
        /// </summary>
        public event ChangeEventHandler Changed
        {
            add { }
            remove { }
        }
    }
}

namespace Microsoft.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// A session on the device address book. The book starts empty and lives in memory for the
    /// run, shared by every session.
    /// </summary>
    public class OutlookSession : IDisposable
    {
        private static readonly ContactFolder contacts = new ContactFolder();

        public ContactFolder Contacts => contacts;

        public void Dispose()
        {
        }
    }

    public class ContactFolder
    {
        public ContactCollection Items { get; } = new ContactCollection();
    }

    public class ContactCollection : IEnumerable
    {
        internal readonly List<Contact> list = new List<Contact>();

        public int Count => list.Count;

        public Contact this[int index] => list[index];

        /// <summary>
        /// A new, empty contact for this book; Update stores it.
        /// </summary>
        public Contact AddNew() => new Contact(this);

        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Contact
    {
        private readonly ContactCollection owner;

        internal Contact(ContactCollection owner) => this.owner = owner;

        public string FirstName { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string CompanyTelephoneNumber { get; set; }

        /// <summary>
        /// Stores the contact in the book if it is not there yet; changes to a stored one are
        /// already kept.
        /// </summary>
        public void Update()
        {
            if (!owner.list.Contains(this))
                owner.list.Add(this);
        }

        public void Delete() => owner.list.Remove(this);
    }

    public enum ContactProperty
    {
        MobileTelephoneNumber
    }
}

namespace Microsoft.WindowsMobile.Forms
{
    /// <summary>
    /// The address-book picker. There is none here, so the dialog is always cancelled.
    /// </summary>
    public class ChooseContactDialog
    {
        public ContactProperty[] RequiredProperties { get; set; }
        public string Title { get; set; }
        public Contact SelectedContact { get; set; }
        public string SelectedContactName { get; }
        public bool ChoosePropertyOnly { get; set; }
        public string ChoosePropertyText { get; set; }
        public string SelectedPropertyValue { get; }

        public DialogResult ShowDialog() => DialogResult.Cancel;
    }
}
