/*
 * Contract for printing PDF documents or images supplied as raw bytes.
 */
namespace GarsaLix.Services
{
    public interface IPrint
    {
        void PrintPDF(byte[] sourceBytes);
        void PrintImage(byte[] sourceBytes);
    }
}
