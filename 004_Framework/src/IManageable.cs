/*
 * Common lifecycle contract: Enable and Disable each return a bool result, while Initialize
 * returns nothing.
 */
namespace Framework
{
    public interface IManageable
    {
        bool Enable();
        bool Disable();
        void Initialize();
    }
}
