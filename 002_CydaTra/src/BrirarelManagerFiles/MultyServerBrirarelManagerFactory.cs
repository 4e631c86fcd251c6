/*
 * A factory that returns a new BrirarelMultyServerManager on every GetBrirarelManager call.
 */
namespace CydaTra.BrirarelManagerFiles
{
    internal class MultyServerBrirarelManagerFactory : IBrirarelManagerFactory
    {
        public BrirarelManager GetBrirarelManager()
        {
            return new BrirarelMultyServerManager();
        }
    }
}
