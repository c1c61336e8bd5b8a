/*
 * Holds one e-mail account entry for data binding: its address, a registry subkey string, the
 * signature names offered for new mails and for replies, and the chosen name for each. Every
 * property setter stores the value and then raises PropertyChanged with that property's name, so
 * bound views refresh. Equality compares the fields one by one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Signature_Wizard
{
    public class EmailAdressItem : IEquatable<EmailAdressItem>, INotifyPropertyChanged
    {
        /// <summary>
        /// Arguments go through the property setters, so each assignment raises PropertyChanged;
        /// the two selections start out null.
        /// </summary>
        public EmailAdressItem(string s_emailAdress, string s_emailRegistrySubkey, List<string> l_newMailSignatureList, List<string> l_replySignatureList)
        {
            emailAdress = s_emailAdress;
            emailRegistrySubkey = s_emailRegistrySubkey;
            newMailSignatureList = l_newMailSignatureList;
            replySignatureList = l_replySignatureList;
        }

        private string _emailAdress;
        private string _emailRegistrySubkey;
        /// <summary>
        /// These empty lists are replaced by the constructor arguments, which may be null.
        /// </summary>
        private List<string> _newMailSignatureList = new List<string>();
        private List<string> _replySignatureList = new List<string>();
        private string _selectedNewMailSignature;
        private string _selectedReplySignature;

        public string emailAdress
        {
            get { return _emailAdress; }
            set
            {
                _emailAdress = value;
                OnPropertyChanged("emailAdress");
            }
        }
        public string emailRegistrySubkey
        {
            get { return _emailRegistrySubkey; }
            set
            {
                _emailRegistrySubkey = value;
                OnPropertyChanged("emailRegistrySubkey");
            }
        }
        public string selectedNewMailSignature
        {
            get { return _selectedNewMailSignature; }
            set
            {
                _selectedNewMailSignature = value;
                OnPropertyChanged("selectedNewMailSignature");
            }
        }
        public string selectedReplySignature
        {
            get { return _selectedReplySignature; }
            set
            {
                _selectedReplySignature = value;
                OnPropertyChanged("selectedReplySignature");
            }
        }
        /// <summary>
        /// Assigning a new list notifies, but adding to or removing from the current list does not,
        /// since List&lt;string&gt; raises no change events.
        /// </summary>
        public List<string> newMailSignatureList
        {
            get { return _newMailSignatureList; }
            set
            {
                _newMailSignatureList = value;
                OnPropertyChanged("newMailSignatureList");
            }
        }
        public List<string> replySignatureList
        {
            get { return _replySignatureList; }
            set
            {
                _replySignatureList = value;
                OnPropertyChanged("replySignatureList");
            }
        }

        #region Implement INotifyPropertyChange

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invokes the event only when at least one handler is attached, so an item with no
        /// listeners does not call a null delegate.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region Implement IEquatable

        public bool Equals(EmailAdressItem other)
        {
            if (other == null) return false;
            // Strings compare by value, but the two lists compare by reference, so items holding
            // distinct lists with the same names are unequal.
            return (_emailAdress == other._emailAdress && emailRegistrySubkey == other.emailRegistrySubkey &&
                _newMailSignatureList == other._newMailSignatureList && _replySignatureList == other._replySignatureList &&
                _selectedNewMailSignature == other._selectedNewMailSignature && selectedReplySignature == other.selectedReplySignature);
        }

        public override bool Equals(Object obj)
        {
            // A null or non-EmailAdressItem obj becomes null through as, which the typed overload
            // answers with false.
            return Equals(obj as EmailAdressItem);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
