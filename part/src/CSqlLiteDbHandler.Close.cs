/*
 * The other half of the partial CSqlLiteDbHandler, absent from the tree: the close that
 * ReleaseConnection calls. The class has no caller.
 */
internal partial class CSqlLiteDbHandler
{
    private void CloseSqlLiteDb()
    {
        m_objSQLite.Close();
    }
}
