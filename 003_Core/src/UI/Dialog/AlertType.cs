/*
 * Lists the two alert kinds in the dialog namespace: warning and success.
 */
using System.Windows;
using System.Windows.Controls;

namespace Core.UI.Dialog
{
    public enum AlertType
    {
        warning,
        success
    }
}
