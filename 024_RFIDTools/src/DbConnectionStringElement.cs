/*
 * Names four database connection string parts, with explicit values zero through three.
 */
namespace RFIDTools
{
    public enum DbConnectionStringElement
    {
        DBServer = 0,
        DBName = 1,
        DBUser = 2,
        DBPassword = 3
    };

}
