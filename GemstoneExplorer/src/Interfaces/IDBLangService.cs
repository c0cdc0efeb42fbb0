/*
 * Platform contract for per-language SQLite connections, asynchronous setup from an XML file name,
 * and reading language files.
 */
using System.Threading.Tasks;
using SQLite;

namespace GemstoneExplorer.Interfaces
{
    public interface IDBLangService
    {
        SQLiteConnection GetConnectionWithLanguageDB(string LanguageID);

        Task<string> GetConnectionWithCreateDatabase(string xmlFIle);
        string ReadFile(string lang);
    }
}
