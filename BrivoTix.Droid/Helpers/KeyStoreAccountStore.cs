/*
 * Persists the signed-in accounts as one JSON dictionary keyed by service id. Every public call
 * holds the instance lock and reads the whole file through Load. Save always rewrites the whole
 * file through Write, and Delete rewrites it only when something was removed. So each call sees
 * the file as the previous call on this instance left it. A missing file counts as no accounts, so
 * nothing has to be created before first use.
 */
using System.Collections.Generic;
using System.IO;
using Android.Content;
using BrivoTix.Contracts;
using Newtonsoft.Json;

namespace BrivoTix.Droid.Helpers
{
    /// <summary>
    /// Keeps the signed-in accounts, one per service id, in a private file of the app's data
    /// folder, so a login outlives the app and goes with an uninstall.
    /// </summary>
    public class KeyStoreAccountStore : IAccountStore
    {
        /// <summary>
        /// Renaming this file hides every saved account, since Load would find no file and return
        /// an empty set.
        /// </summary>
        private const string FileName = "accounts.json";

        private readonly Context _context;
        /// <summary>
        /// Guards each load-change-write sequence, so two concurrent Save or Delete calls on this
        /// instance cannot overwrite each other's change.
        /// </summary>
        private readonly object _lock = new object();

        public KeyStoreAccountStore(Context context)
        {
            _context = context;
        }

        public void Save(Account account, string serviceId)
        {
            lock (_lock)
            {
                var accounts = Load();
                // A second Save for the same service id replaces the earlier account rather than
                // adding one.
                accounts[serviceId] = account;
                Write(accounts);
            }
        }

        public Account Find(string serviceId)
        {
            lock (_lock)
            {
                // Returns null when no account is stored under the id, including when no file
                // exists yet.
                return Load().TryGetValue(serviceId, out var account) ? account : null;
            }
        }

        public void Delete(string serviceId)
        {
            lock (_lock)
            {
                var accounts = Load();
                // Remove returns false for an unknown id, so nothing is rewritten in that case.
                if (accounts.Remove(serviceId))
                {
                    Write(accounts);
                }
            }
        }

        private Dictionary<string, Account> Load()
        {
            try
            {
                using (var reader = new StreamReader(_context.OpenFileInput(FileName)))
                {
                    // Content that deserializes to null still yields an empty dictionary, so
                    // callers never get null.
                    return JsonConvert.DeserializeObject<Dictionary<string, Account>>(reader.ReadToEnd())
                        ?? new Dictionary<string, Account>();
                }
            }
            catch (FileNotFoundException)
            {
                // Only a missing file is treated as empty; any other read or parse error reaches
                // the caller.
                return new Dictionary<string, Account>();
            }
        }

        private void Write(Dictionary<string, Account> accounts)
        {
            // Private mode replaces the file's previous content, which is why the full dictionary
            // is written every time.
            using (var writer = new StreamWriter(_context.OpenFileOutput(FileName, FileCreationMode.Private)))
            {
                writer.Write(JsonConvert.SerializeObject(accounts));
            }
        }
    }
}
