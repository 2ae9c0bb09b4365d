using System.Collections.Generic;

namespace NCMB
{
    /// <summary>
    /// Internal HTTP result callback: the status code, the response body as text, and an exception
    /// when the call fails.
    /// </summary>
    internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);

    /// <summary>
    /// Same as the text callback, but the body is returned as raw bytes, for file downloads.
    /// </summary>
    internal delegate void HttpClientFileDataCallback(int statusCode, byte[] responseData, NCMBException e);

    /// <summary>
    /// Callback for the case where to return only the final result.
    /// </summary>
    /// <param name="error">exception</param>
    public delegate void NCMBCallback(NCMBException error);

    /// <summary>
    /// Callback for the case where to count number of object satisfying specified condition
    /// </summary>
    /// <param name="count">number of object</param>
    /// <param name="error">exception</param>
    public delegate void NCMBCountCallback(int count, NCMBException error);

    /// <summary>
    /// Callback for the case where reading NCMB script.
    /// </summary>
    /// <param name="data">result of reading</param>
    /// <param name="error">exception</param>
    public delegate void NCMBExecuteScriptCallback(byte[] data, NCMBException error);

    /// <summary>
    /// Callback for the case where to obtaining only one result.
    /// </summary>
    /// <param name="obj">object</param>
    /// <param name="error">exception</param>
    public delegate void NCMBGetCallback<T>(T obj, NCMBException error);

    /// <summary>
    /// Callback for the case where to obtaining only one result of file data.
    /// </summary>
    public delegate void NCMBGetFileCallback(byte[] data, NCMBException error);

    /// <summary>
    /// Callback for the case where to obtaining one or more results.
    /// </summary>
    /// <param name="objects">list of object</param>
    /// <param name="error">exception</param>
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

}
