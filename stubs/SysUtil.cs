// Stand-in for the maker's alert helper (SysFramework.Tools.SysUtil): shows a real message box.
using System.Windows.Forms;

namespace SysFramework.Tools
{
    public enum Choice
    {
        OK,
        YesNo
    }

    public enum IconType
    {
        Warning,
        Error
    }

    public static class SysUtil
    {
        public static DialogResult ShowAlert(string p_strCaption, string p_strText, Choice p_objChoice, IconType p_objIcon)
        {
            return MessageBox.Show(p_strText, p_strCaption,
                p_objChoice == Choice.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                p_objIcon == IconType.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Error);
        }
    }
}
