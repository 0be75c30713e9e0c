using Split_OST.Common;

namespace Split_OST.View
{
    /// <summary>
    /// Split By Folder: one .pst file per folder, with an optional size limit (0 means none).
    /// </summary>
    internal class SelectFolder : SelectSize
    {
        internal SelectFolder() : base("Size limit of each .pst file (0 for none):")
        {
            txtSize.Text = "0";
        }

        public override bool validateData()
        {
            long lSize = 0;
            if (txtSize.Text.Trim() != "" && (!long.TryParse(txtSize.Text, out lSize) || lSize < 0))
            {
                lblMessage.Text = "Enter a size of 0 or more.";
                return false;
            }
            lblMessage.Text = "";
            ViewDTO.ViewDTOInstance.m_objSelectFolderDTO.SplitSize = lSize;
            ViewDTO.ViewDTOInstance.m_objSelectFolderDTO.SelectedSizeFormat = (string)cmbUnit.SelectedItem;
            return true;
        }
    }
}
