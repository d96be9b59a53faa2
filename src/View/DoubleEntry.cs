/*
 * Entry subclass that adds no behaviour of its own; its constructor is empty.
 */
using Xamarin.Forms;

namespace DORROVO.View {
    public class DoubleEntry : Entry { public DoubleEntry() {} }
}
