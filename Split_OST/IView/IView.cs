/*
 * Defines an interface whose one method, validateData, returns a boolean result.
 */
namespace Split_OST.IView
{
    interface IView
    {
        bool validateData();
    }
}
