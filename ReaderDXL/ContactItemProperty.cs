/*
 * Declares an internal class with no fields, properties or methods.
 */
namespace ReaderDXL
{
    internal class ContactItemProperty
    {
    }
}
