/*
 * Platform contract for language data: connections per language ID, the database version, and
 * string lookups by table and head, optionally narrowed by category.
 */
using SQLite;

namespace GemstoneExplorer.Interfaces
{
    public interface LanguageInterface
    {
        SQLiteConnection GetInterfaceConnection(string LanguageID);
        string GetXmlConnection(string xmlFIle);
        // This method will fetch database version
        int GetVersion();

        string GetValueCat(string tableName, string cat, string head);

        string GetValueHead(string tableName, string head);
        string ReadFile(string lang);
    }

}
