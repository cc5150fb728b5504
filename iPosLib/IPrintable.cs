/*
 * Exposes the id and print server that DocInfo and OrderInfo report for printing.
 */
namespace iPosLib
{
    public interface IPrintable
    {
        string getId();
        string getPrintServer();
    }
}
