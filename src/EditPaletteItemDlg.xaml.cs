/*
 * A modal dialog for editing a palette item's display name and Uid. Assigning the item copies its
 * values into two text boxes, and they are written back only when OK is clicked, which also closes
 * the dialog with a true result. Callers use the static ShowEditDialog, which sets the owner and
 * item before showing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Interaction logic for EditPaletteItemDlg.xaml
    /// </summary>
    internal partial class EditPaletteItemDlg : Window, INotifyPropertyChanged
    {
        private AbstractPaletteBase m_paletteItem;

        public AbstractPaletteBase PaletteItem
        {
            get { return m_paletteItem; }
            set
            {
                // The item must be non-null, because its fields are read at once to fill the text
                // boxes.
                m_paletteItem = value;
                UI_EditPalleteItem_Name.Text = value.DisplayName;
                UI_EditPalleteItem_UID.Text = value.Uid;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
 
        private EditPaletteItemDlg()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        public static bool ShowEditDialog(AbstractPaletteBase item, Window owningWindow)
        {
            EditPaletteItemDlg editDlg = new EditPaletteItemDlg();
            editDlg.Owner = owningWindow;
            editDlg.PaletteItem = item;
            // After a WPF dialog closes without OK, ShowDialog returns false rather than null, so
            // Value gives the edit outcome.
            return editDlg.ShowDialog().Value;
        }

        public static bool ShowEditDialog(AbstractPaletteBase item, DependencyObject itemInOwningWindow)
        {
            // Finds the window that holds the given element and uses it as the owner.
            return ShowEditDialog(item, Window.GetWindow(itemInOwningWindow));
        }

        private void OK_Button_Handler(object sender, RoutedEventArgs e)
        {
            // Edits reach the item only here, so closing any other way leaves it unchanged.
            this.PaletteItem.DisplayName = UI_EditPalleteItem_Name.Text;
            this.PaletteItem.Uid = UI_EditPalleteItem_UID.Text;
            this.DialogResult = true;
        }
    }
}
