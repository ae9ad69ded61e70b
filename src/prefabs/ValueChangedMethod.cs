/*
 * Callback type for ListBox changes; it receives the ListBox that changed.
 */
namespace prefabs
{
    public delegate void ValueChangedMethod(ListBox listbox);
}
