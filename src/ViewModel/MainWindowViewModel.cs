/*
 * Runs the main window of a password settings tool. It builds a two-entry navigation list (user
 * and supervisor) and creates one control for each entry, bound to that entry's view model
 * singleton. When an entry becomes selected, it swaps the right-hand content to that entry's
 * control. Apply sends the owner string from the user view model to App.PasswordCom. OK runs Apply
 * and then Cancel, and Cancel restores a saved input language before shutting the application
 * down. About builds version text from resources and a registry value and shows it in a modal
 * dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IXDEMEX.Base;
using Microsoft.Win32;
using IXDEMEX.Model;
using IXDEMEX.View;

namespace IXDEMEX.ViewModel
{
    public class MainWindowViewModel : Base.ModelBase
    {
        /// <summary>
        /// Shared instance, set lazily by Instance and again at the end of a successful
        /// constructor, so an instance created with new becomes the one Instance returns.
        /// </summary>
        static MainWindowViewModel _instance = null;

        /// <summary>
        /// Created once in LoadUserControl; GetObject hands out these same objects on every switch
        /// rather than building new ones.
        /// </summary>
        UserPasswordControl userPwdControl = null;
        SupervisorPasswordControl superPwdControl = null;
        

        #region Command Property

        private RelayCommand _okCommand;
        public RelayCommand OkCommand
        {
            get
            {
                if (this._okCommand == null)
                {
                    this._okCommand = new RelayCommand(p =>
                    {
                        DoOK();
                    });
                }
                return this._okCommand;
            }
        }

        /// <summary>
        /// Apply must come first: DoCancel shuts the application down, so calling it earlier would
        /// exit before the owner string is written.
        /// </summary>
        private void DoOK()
        {
        
            LogHelper.WriteWithMethod();
            this.DoApply();           
            this.DoCancel();
        }


        private RelayCommand _cancelCommand;
        public RelayCommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                {
                    this._cancelCommand = new RelayCommand(p =>
                    {
                        DoCancel();
                    });
                }
                return this._cancelCommand;
            }
        }

        private void DoCancel()
        {
            LogHelper.WriteWithMethod();
            // Only acts when App.previousCulture was recorded. The flag is raised before the input
            // language is assigned, so it is already true when the change happens.
            if (App.previousCulture != null)
            {
                App.needchangepreviousCulture = true;
                InputLanguageManager.Current.CurrentInputLanguage = App.previousCulture;
            }
            App.Current.Shutdown();
        }




        private RelayCommand _applyCommand;
        public RelayCommand ApplyCommand
        {
            get
            {
                if (this._applyCommand == null)
                {
                    this._applyCommand = new RelayCommand(p =>
                    {
                        DoApply();
                    });
                }
                return this._applyCommand;
            }
        }

        private void DoApply()
        {
            LogHelper.WriteWithMethod();
            // The owner string always comes from the user page's model, whichever page is
            // currently shown.
            UserPasswordModel userModel = UserPasswordViewModel.Instance.InfoModel as UserPasswordModel;
            int ret = 0;
            // SetOwnerString reports its status through ret, which is then handed to
            // App.ResultMessBox; Apply is disabled afterwards whatever that status is.
            App.PasswordCom.SetOwnerString(userModel.OwnerString, ref ret);

            App.ResultMessBox(ret);

            IsApplyEnable = false;       
        }



        private RelayCommand _aboutCommand;
        public RelayCommand AboutCommand
        {
            get
            {
                if (this._aboutCommand == null)
                {

                    this._aboutCommand = new RelayCommand(p =>
                    {
                        // Keys are opened read-only under HKLM. If either of the two inner keys is
                        // missing, the version text keeps only the resource prefix and no version
                        // value is appended.
                        RegistryKey LM = Registry.LocalMachine;
                        RegistryKey software = LM.OpenSubKey("Software");
                        RegistryKey Solvimex = software.OpenSubKey("Solvimex");
                        RegistryKey pwTool = Solvimex != null ? Solvimex.OpenSubKey("Password Utility") : null;

                        string strVersion = Application.Current.TryFindResource("TPU_Version").ToString();
                        if (pwTool != null)
                        {
                            strVersion += pwTool.GetValue("CurrentVersion").ToString();
                            // Each opened key is closed, innermost first; the null-conditional
                            // close covers the case where the middle key was absent.
                            pwTool.Close();
                        }
                        Solvimex?.Close();
                        software.Close();
                        strVersion += "\n";
                        strVersion += Application.Current.TryFindResource("TPU_CopyRight").ToString();
                        string image = "TpuIcon";
                        TPUMessageDialog dialog = new TPUMessageDialog(strVersion, true, false, image);
                        dialog.ShowDialog();
                    });

                }
                return this._aboutCommand;
            }
        }

        #endregion

        #region Public Property

        /// <summary>
        /// Setting this property raises no notification by itself, so the selection handler calls
        /// OnPropertyChanged explicitly after changing it.
        /// </summary>
        public object RightContentObject { get; set; }

        public ObservableCollection<ItemModel> Items { get; set; }

        /// <summary>
        /// Lazy creation with no locking.
        /// </summary>
        public static MainWindowViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MainWindowViewModel();
                }
                return _instance;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters. The handler has to be registered before LoadItemData adds items, or the
        /// items' selection changes would never be hooked. The controls have to exist before
        /// LoadFirstTab asks GetObject for one. Any exception is logged and swallowed, leaving a
        /// partly built instance and _instance unassigned here.
        /// </summary>
        public MainWindowViewModel()
        {
            LogHelper.WriteWithMethod();
            try
            {
                this.Items = new ObservableCollection<ItemModel>();
                this.RegisterUserEvent();
                this.LoadUserControl();

                this.LoadItemData();

                this.LoadFirstTab();

                MainWindowViewModel._instance = this;
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex, string.Format("{0}:Constructor", this.GetType().Name));
            }
        }

        private void LoadFirstTab()
        {
            LogHelper.WriteWithMethod();
            RightContentObject = GetObject(ItemNameEnum.USER);
        }

        private void LoadItemData()
        {
            LogHelper.WriteWithMethod();

            // The user entry starts selected, matching the user control that LoadFirstTab puts on
            // the right.
            this.Items.Add(new ItemModel() 
            { 
                DisplayName = Application.Current.TryFindResource("Item_UP") as string, 
                ItemIndex = ItemNameEnum.USER, 
                ItemIsSelect = true 
            });
            this.Items.Add(new ItemModel() 
            { 
                DisplayName = Application.Current.TryFindResource("Item_SP") as string, 
                ItemIndex = ItemNameEnum.SUPERVISOR 
            });
        }

        private void LoadUserControl()
        {
            LogHelper.WriteWithMethod();
            try
            {
                this.userPwdControl = new UserPasswordControl();
                this.userPwdControl.DataContext = UserPasswordViewModel.Instance;
                this.superPwdControl = new SupervisorPasswordControl();
                this.superPwdControl.DataContext = SupervisorPasswordViewModel.Instance;
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        private void RegisterUserEvent()
        {
            LogHelper.WriteWithMethod();
            this.Items.CollectionChanged += (sender, e) =>
            {
                // Only Add is handled, and only e.NewItems[0] is hooked. ObservableCollection.Add
                // reports one item per event, which covers the two adds in LoadItemData.
                if (e.Action != NotifyCollectionChangedAction.Add)
                {
                    return;
                }
                if (e.NewItems == null || e.NewItems.Count == 0)
                {
                    return;
                }
                ItemModel item = e.NewItems[0] as ItemModel;
                item.PropertyChanged += (itemSender, ea) =>
                {
                    if (ea.PropertyName != "ItemIsSelect")
                    {
                        return;
                    }
                    // Only a change to selected swaps the content; deselection of the previous
                    // item is ignored.
                    if (item.ItemIsSelect)
                    {
                        RightContentObject = GetObject(item.ItemIndex);
                        this.OnPropertyChanged("RightContentObject");
                    }
                };
            };
        }

        /// <summary>
        /// Maps the enum to its prebuilt control, falling back to the user control for any other
        /// value. It also marks the matching list item as selected. For example,
        /// GetObject(ItemNameEnum.SUPERVISOR) returns superPwdControl and sets the second item's
        /// ItemIsSelect to true.
        /// </summary>
        public object GetObject(ItemNameEnum itemIndex)
        {
            LogHelper.WriteWithMethod();
            object tmpObject = null;
            switch (itemIndex)
            {
                case ItemNameEnum.USER:
                    tmpObject = this.userPwdControl;
                    break;
                case ItemNameEnum.SUPERVISOR:
                    tmpObject = this.superPwdControl;
                    break;
                default:
                    tmpObject = this.userPwdControl;
                    break;
            }
            ItemModel itemModel = Items.FirstOrDefault(p => p.ItemIndex == itemIndex);
            // Despite the blank line, this if governs only the assignment below it.
            if (itemModel != null)

                itemModel.ItemIsSelect = true;
           
            return tmpObject;
        }
         
        #endregion

        private bool isApplyEnable;

        /// <summary>
        /// Raises IsApplyEnable only when the value actually changes. DoApply clears it after
        /// writing.
        /// </summary>
        public bool IsApplyEnable
        {
            get
            {
                return isApplyEnable;
            }
            set
            {
                if (isApplyEnable != value)
                {
                    isApplyEnable = value;
                    this.OnPropertyChanged("IsApplyEnable");
                }
            }
        }
    }
}
