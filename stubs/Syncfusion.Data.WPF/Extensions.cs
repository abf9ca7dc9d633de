// Stand-in for Syncfusion.Data.Extensions (Syncfusion.Data.WPF): enumerable helpers.
namespace Syncfusion.Data.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
