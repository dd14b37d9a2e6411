/*
 * Wraps an SQLite connection that is created, but not opened, at construction; calling Dispose
 * goes through Dispose(true) to ReleaseConnection, which calls CloseSqlLiteDb.
 */
using System;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

internal partial class CSqlLiteDbHandler : IDisposable
{
    private SQLiteConnection m_objSQLite;

    public CSqlLiteDbHandler()
    {
        m_objSQLite = new SQLiteConnection();
    }

    private void ReleaseConnection()
    {
        CloseSqlLiteDb();
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // Cleanup runs only on explicit disposal; a false argument does nothing here.
        if (disposing)
        {
            ReleaseConnection();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        // Called after cleanup so the runtime skips any finalizer for this object.
        GC.SuppressFinalize(this);
    }

}
