/*
 * A list item model whose DisplayName and ItemIndex are plain properties, while ItemIsSelect
 * raises a change notification only when its value actually changes.
 */
namespace IXDEMEX.Base
{
    public class ItemModel : ModelBase
    {
        public string DisplayName { get; set; }
        
        private bool _itemIsSelect;
        public bool ItemIsSelect
        {
            get
            {
                return _itemIsSelect;
            }
            set
            {
                if (_itemIsSelect != value)
                {
                    _itemIsSelect = value;
                    OnPropertyChanged("ItemIsSelect");
                }
            }
        }

        public ItemNameEnum ItemIndex { get; set; }
    }
}
