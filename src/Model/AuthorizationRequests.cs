using System.Collections;

using Alteno.WLan;

namespace Alteno.Model
{
    /// <summary>
    /// A thread-safe queue of authorization requests, with at most one entry per AuthId. Entries
    /// stay in the list after they are fetched, until RemoveRequest is called.
    /// </summary>
    public class AuthorizationRequests {
        private ArrayList requests = ArrayList.Synchronized(new ArrayList(10));

        /**
         * Returns true if there are any authorization requests that have not been processed yet, false otherwise.
         * @return <code>true</code> if there are any authorization requests that have not been processed yet, 
         * <code>false</code> otherwise.
         */
        public virtual bool HasAuthorizationRequests() {
            lock (requests.SyncRoot) {
                for (int i = 0; i < requests.Count; ++i) {
                    AuthorizationRequestEntry currEntry = (AuthorizationRequestEntry) requests[i];
                    if (!currEntry.IsDirty) {
                        return true;
                    }
                }
                return false;
            }
        }

        /**
         * Fetches a single unprocessed authorization request and marks it as processed.
         * @return An authorization request, or null if there is none.
         * @see #removeRequest(AuthorizationRequestEntry requestEntry)
         */
        public virtual AuthorizationRequestEntry FetchAuthorizationRequest() {
            lock (requests.SyncRoot) {
                // This calls HasAuthorizationRequests while holding the same re-entrant lock,
                // which is allowed.
                if (!HasAuthorizationRequests()) {
                    return null;
                }
                for (int i = 0; i < requests.Count; ++i) {
                    AuthorizationRequestEntry currEntry = (AuthorizationRequestEntry) requests[i];
                    if (!currEntry.IsDirty) {
                        // Marking the entry means later fetches skip it, so each request is
                        // returned only once. It stays in the list to block duplicates from
                        // AddRequest.
                        currEntry.IsDirty = true;
                        return currEntry;
                    }
                }
                return null;
            }
        }

        /**
         * Adds the specified authorization request unless one with the same id is already queued.
         * @param currEntry The authorization request to add.
         */
        public virtual void AddRequest(AuthorizationRequestEntry currEntry) {
            lock (requests.SyncRoot) {
                foreach (AuthorizationRequestEntry entity in requests) {
                    // Requests with the same AuthId are ignored, even if the queued one has
                    // already been fetched.
                    if (entity.AuthId == currEntry.AuthId) {
                        return;
                    }
                }
                requests.Add(currEntry);
            }
        }

        public virtual void AddRequest(string buddyId, string buddyName, string buddyFullName, string authTxt) {
            lock (requests.SyncRoot) {
                foreach (AuthorizationRequestEntry entity in requests) {
                    if (entity.AuthId == buddyId) {
                        return;
                    }
                }
                requests.Add(new AuthorizationRequestEntry(buddyId, buddyName, buddyFullName, authTxt));
            }
        }

        /**
         * Removes the specified entry.
         * @param entryToRemove The entry to remove.
         */
        public virtual void RemoveRequest(AuthorizationRequestEntry entryToRemove) {
            lock (requests.SyncRoot) {
                for (int i = 0; i < requests.Count; ++i) {
                    AuthorizationRequestEntry currEntry = (AuthorizationRequestEntry) requests[i];
                    // Only the first entry with this id is removed; AddRequest keeps ids unique.
                    if (string.CompareOrdinal(currEntry.AuthId, entryToRemove.AuthId) == 0) {
                        requests.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// This is a shallow copy: both queues hold the same entry objects, so a fetch from one
        /// marks the entry dirty in the other too.
        /// </summary>
        public AuthorizationRequests Clone(){
            AuthorizationRequests ret = new AuthorizationRequests();

            lock(requests.SyncRoot){
                for(int ii = 0;ii < requests.Count;ii++){
                    AuthorizationRequestEntry entry = (AuthorizationRequestEntry)requests[ii];
                    ret.AddRequest(entry);
                }
            }
            return ret;
        }
    }
}
