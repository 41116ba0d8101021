// Stand-in for the Office core interop assembly (namespace Microsoft.Office.Core): the names the
// runtime uses from it, written from its callers. A combo box control raises Change with itself
// after the user picks or types a value; Tag tells the add-in which of its controls it is.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [Guid("000C030C-0000-0000-C000-000000000046")]
    public interface ICommandBarComboBox
    {
        [DispId(0x6003001B)] string Tag { get; set; }
        event _CommandBarComboBoxEvents_ChangeEventHandler Change;
    }

    public delegate void _CommandBarComboBoxEvents_ChangeEventHandler([In, MarshalAs(UnmanagedType.Interface)] ICommandBarComboBox Ctrl);
}
