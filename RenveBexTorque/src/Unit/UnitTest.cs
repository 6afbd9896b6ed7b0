/*
 * Base class whose Setup, Run and Cleanup hooks tests override as needed.
 */
namespace RenveBex.Torque.Unit
{
    class UnitTest
    {
        public virtual void Setup()
        {
        }

        public virtual void Run()
        {
        }

        public virtual void Cleanup()
        {
        }
    }
}
