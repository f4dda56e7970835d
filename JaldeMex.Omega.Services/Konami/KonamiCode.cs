/*
 * Singleton that recognises the key sequence P, U, G typed one key at a time and exposes an
 * IsAdmin flag with change notification. The PreferencesUser copy constructor can also set that
 * flag. IsCompletedBy keeps a position in the sequence between calls and returns true once, on the
 * key that finishes it.
 */
using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.Omega.Common.Toolkit;

namespace Konami
{
    public class KonamiCode : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The key sequence to match, in order.
        /// </summary>
        private List<Key> Konami = new List<Key>()
        {
            Key.P, Key.U, Key.G
        };

        /// <summary>
        /// Index of the last matched key; -1 means nothing matched yet. Between calls it stays in
        /// the range -1 to 1, because reaching the last index resets it.
        /// </summary>
        private int myIndex { get; set; } = -1;

        bool isAdmin;
        public bool IsAdmin
        {
            get
            {
                return isAdmin;
            }
            set
            {
                isAdmin = value;
                OnPropertyChanged("IsAdmin");
            }
        }

        private static KonamiCode instance = new KonamiCode();
        public static KonamiCode Instance
        {
            get
            {
                return instance;
            }

        }

        /// <summary>
        /// Trace: P sets the index to 0, U sets it to 1, and G reaches 2, which resets it to -1 and
        /// returns true. A wrong key resets the sequence, except that Up after P, U keeps the
        /// progress.
        /// </summary>
        public bool IsCompletedBy(Key myKey)
        {
            if (Konami[myIndex + 1] == myKey)
            {
                myIndex++;
            }
            else if ((myIndex == 1) && (myKey == Key.Up))
            {
                // Do nothing
            }
            else
            {
                // A wrong key that is itself P starts a new attempt, so the input P, P, U, G still
                // completes.
                if (Konami[0] == myKey)
                {
                    myIndex = 0;
                }
                else
                {
                    myIndex = -1;
                }
            }

            // The index is reset on completion so the next key starts a fresh match.
            if (myIndex == Konami.Count - 1)
            {
                myIndex = -1;
                return true;
            }

            return false;
        }

        public KonamiCode()
        {

        }

    }
}
