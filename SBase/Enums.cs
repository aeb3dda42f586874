namespace SBase
{
    /// <summary>
    /// Enumerations shared by the server-side classes. Their member names are written into the
    /// document viewer links, so they must not be renamed.
    /// </summary>
    public static class Enums
    {
        public enum HTMLDocType
        {
            ProFormaInvoice,
            CasualProFormaInvoice,
            TaxInvoice,
            CasualTaxInvoice,
            DepositInvoice,
            AutomateDepositInvoice,
            Quotation,
            QuickQuote,
            Waitlist,
            GuestStatement,
            CompanyStatement,
            PaymentReceipt
        }

        /// <summary>
        /// Who a document is made out to: the guest's own part of the folio, the part charged to an
        /// account, or a pro forma deposit (guest or account), which lists the whole folio.
        /// </summary>
        public enum InvoiceType
        {
            Guest,
            Account,
            PFDeposit,
            PFDepositAcc
        }

        public enum Environment
        {
            Local,
            Demo,
            Debug,
            Live
        }

        public enum TransactionViewConsts
        {
            Invoice
        }

        /// <summary>
        /// Sale: a product or levy charge; Income: a payment; Expense: an expense charge.
        /// </summary>
        public enum TransactionTypes
        {
            Sale,
            Income,
            Expense
        }
    }
}
