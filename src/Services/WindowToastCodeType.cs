/*
 * Toast targets for windows, numbered from MainToast at 0 to CreateLabelToast at 7; MainToast is
 * the default value.
 */
using rensatro.Services;

namespace rensatro.Services
{
    public enum WindowToastCodeType
    {
        MainToast,
        ManageItemToast,
        BulkReviseToast,
        ManagePolicyToast,
        SelectCategoryToast,
        ImportItemDataToast,
        ExportOperationToast,
        CreateLabelToast
    }

}
