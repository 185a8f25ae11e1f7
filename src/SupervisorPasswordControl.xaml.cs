/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
namespace IXDEMEX
{
    using System.Windows.Controls;

    public partial class SupervisorPasswordControl : UserControl
    {
        public SupervisorPasswordControl()
        {
            this.InitializeComponent();
        }
    }
}
