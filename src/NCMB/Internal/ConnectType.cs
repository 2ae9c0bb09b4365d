/*
 * Defines an internal enum naming the HTTP methods GET, POST, PUT and DELETE.
 */
namespace NCMB.Internal
{
    internal enum ConnectType
    {

        GET,

        POST,

        PUT,

        DELETE
    }
}
