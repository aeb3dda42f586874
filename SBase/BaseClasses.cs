/*
 * Loads a contact or an account by ID, one row each, through Utils.ReadRow, and defines the guest
 * counts of a quote product line. Each constructor keeps its field defaults (-1 IDs, empty
 * strings) when it runs no query or finds no row. The static helpers build a new object on every
 * call, so each call reads the database again. GetMainContact chains the two reads: first the
 * account, then the contact its MainContactID names.
 */
using System;
using SBase;

namespace BaseClasses
{
    public class SdlContact
    {
        public int ContactID = -1;
        public string Name = "";
        public string Surname = "";
        public string Email = "";

        /// <summary>
        /// Reads the contact; an unknown ID leaves ContactID at -1.
        /// </summary>
        public SdlContact(int pContactID)
        {
            // The guard skips the query for 0 and for the -1 default, so a caller can pass an
            // unset ID and get back an empty contact.
            if (pContactID > 0)
                Utils.ReadRow("SELECT ContactID,Name,Surname,Email FROM SdlContacts WHERE ContactID=@ID", r =>
                {
                    ContactID = Utils.SQLGetId(r, 0);
                    Name = Utils.SQLGetString(r, 1);
                    Surname = Utils.SQLGetString(r, 2);
                    Email = Utils.SQLGetString(r, 3);
                }, "@ID", pContactID);
        }

        public string NameSurname
        {
            // Trim drops the joining space when either part is empty, e.g. Name "Ann" with an
            // empty Surname gives "Ann"; an unread contact gives "".
            get { return (Name + " " + Surname).Trim(); }
        }

        public static string GetNameSurname(int pContactID)
        {
            return new SdlContact(pContactID).NameSurname;
        }
    }

    public class SdlAccount
    {
        public int accountID = -1;
        public string Name = "";
        public int MainContactID = -1;

        /// <summary>
        /// Reads the account; an unknown ID leaves accountID at -1.
        /// </summary>
        public SdlAccount(int pAccountID)
        {
            if (pAccountID > 0)
                Utils.ReadRow("SELECT AccountID,Name,MainContactID FROM SdlAccounts WHERE AccountID=@ID", r =>
                {
                    accountID = Utils.SQLGetId(r, 0);
                    Name = Utils.SQLGetString(r, 1);
                    MainContactID = Utils.SQLGetId(r, 2);
                }, "@ID", pAccountID);
        }

        public static string GetName(int pAccountID)
        {
            return new SdlAccount(pAccountID).Name;
        }

        public static SdlContact GetMainContact(int pAccountID)
        {
            // An account ID that is not positive or finds no row leaves MainContactID at -1, which
            // the SdlContact guard turns into an empty contact without a second query.
            return new SdlContact(new SdlAccount(pAccountID).MainContactID);
        }
    }
}

namespace BaseClasses.Structs
{
    /// <summary>
    /// A product line of a quote, with the guests it is for.
    /// </summary>
    public struct QuoteProduct
    {
        public int ProductID;
        public int Adults;
        public int Child1;
        public int Child2;
        public int Child3;
    }
}
