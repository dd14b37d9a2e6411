/*
 * Element type of CFolderDetail.RenameFiles; no code fills it.
 */
namespace ReadWriteXml
{
    public class CRenameFileDetail
    {
    }
}
