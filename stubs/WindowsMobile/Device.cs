// Stands in for the phone's device information and its SIM Manager, which the program names in
// its own namespaces. There is no SIM here: no own number and an empty phonebook.
namespace Alteno.Utils
{
    public static class DeviceInfo
    {
        public static bool HighDPI => false;

        public static string PlatformName => "PocketPC";

        public static string OemInfo => "Linux";
    }

    public class PhoneAddress
    {
        internal PhoneAddress(string address) => Address = address;

        public string Address { get; }
    }
}

namespace Alteno.Utils.Sim
{
    public class Sim
    {
        /// <summary>
        /// The SIM's own number; here always an empty address, never null.
        /// </summary>
        public static PhoneAddress GetPhoneNumber() => new PhoneAddress("");
    }

    public enum PhonebookStorage
    {
        SIM
    }

    public class PhonebookEntry
    {
        public string Text { get; }
        public string Address { get; }
    }

    /// <summary>
    /// A phonebook on the SIM; always empty here.
    /// </summary>
    public class Phonebook
    {
        public Phonebook(Sim sim, PhonebookStorage storage)
        {
        }

        public int Count => 0;

        public PhonebookEntry this[int index] => throw new System.ArgumentOutOfRangeException("index");
    }
}
