/*
 * Reads one fee receipt by its id through the shared DataHelper.
 */
using System.Data;
using NsCAPDAL;

/// <summary>Fee receipts, read by receipt.aspx.</summary>
public class receipts
{
    public DataTable GetReceipt(int id)
    {
        // Quoted aliases keep their case in PostgreSQL. An id with no match gives an empty table.
        return DataHelper.Fill(
            @"SELECT receiptid AS ""ReceiptId"", receiptno AS ""receiptno"", printreceiptno AS ""printreceiptno"",
                     recptdate AS ""RecptDate"", recptdetails AS ""RecptDetails"", amount AS ""Amount"",
                     paymentmode AS ""Paymentmode"", chno AS ""CHNo"", bank AS ""Bank"", grantname AS ""GrantName""
              FROM receipts WHERE receiptid = @id",
            DataHelper.P("id", id));
    }
}
