namespace SentronA
{
    public static class ObjectTypeHelper
    {
        /// <summary>
        /// Gets the .NET item behind an adapter item: the object itself when it already is a T,
        /// otherwise the value of its public Instance property (the platform wraps items that are
        /// not platform objects). Null when there is no item or it is not a T.
        /// </summary>
        public static T Cast<T>(Java.Lang.Object obj) where T : class
        {
            if (obj is T item)
                return item;

            var propertyInfo = obj?.GetType().GetProperty("Instance");
            return propertyInfo?.GetValue(obj, null) as T;
        }
    }
}
