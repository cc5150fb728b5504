namespace DokumentLibraryCore
{
    /// <summary>
    /// Shows a document to the user for confirmation; true when it is accepted.
    /// </summary>
    public interface DocFormInterface
    {
        bool Ask(dsDokument dokument);
    }

    /// <summary>
    /// The caller's remote import window, handed through to the document import.
    /// </summary>
    public interface ImportZdalnyInterface
    {
    }

    /// <summary>
    /// Receives the log's steps when the log shows them in the caller's window.
    /// </summary>
    public interface PostepOperacjiInterface
    {
        void addStep(string krok);
    }
}
