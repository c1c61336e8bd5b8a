/*
 * Represents one named placeholder for data binding: its name, a group, the full placeholder text
 * and an optional value. Setters store the value and raise PropertyChanged with the property's
 * name, and equality rests on name and group only.
 */
using System;
using System.ComponentModel;

namespace Signature_Wizard
{
    public class PlaceHolderItem : IEquatable<PlaceHolderItem>, INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves itemValue null; the other overload also sets it.
        /// </summary>
        public PlaceHolderItem(string s_itemName, string s_completePlaceholderName, string s_itemGroup)
        {
            itemName = s_itemName;
            itemGroup = s_itemGroup;
            completePlaceholderName = s_completePlaceholderName;
        }

        public PlaceHolderItem(string s_itemName, string s_completePlaceholderName, string s_itemGroup, string s_itemValue)
        {
            itemName = s_itemName;
            itemGroup = s_itemGroup;
            itemValue = s_itemValue;
            completePlaceholderName = s_completePlaceholderName;
        }

        /// <summary>
        /// Backing fields; both constructors write them through the properties, so every change
        /// goes through a setter that notifies.
        /// </summary>
        private string _itemName;
        private string _itemGroup;
        private string _itemValue;
        private string _completePlaceholderName;

        public string itemName
        {
            get { return _itemName; }
            set
            {
                _itemName = value;
                OnPropertyChanged("itemName");
            }
        }
        public string itemGroup
        {
            get { return _itemGroup; }
            set
            {
                _itemGroup = value;
                OnPropertyChanged("itemGroup");
            }
        }
        public string itemValue
        {
            get { return _itemValue; }
            set
            {
                _itemValue = value;
                OnPropertyChanged("itemValue");
            }
        }
        public string completePlaceholderName
        {
            get { return _completePlaceholderName; }
            set
            {
                _completePlaceholderName = value;
                OnPropertyChanged("completePlaceholderName");
            }
        }

        #region Implement INotifyPropertyChange

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached.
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

        public bool Equals(PlaceHolderItem other)
        {
            if (other == null) return false;
            // itemValue and completePlaceholderName are ignored, so two items with the same name
            // and group but different values are equal; the strings compare by value and
            // case-sensitively.
            return (_itemName == other._itemName && _itemGroup == other._itemGroup);
        }

        public override bool Equals(Object obj)
        {
            // A null or non-PlaceHolderItem argument turns into null through as and compares as
            // unequal.
            return Equals(obj as PlaceHolderItem);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
