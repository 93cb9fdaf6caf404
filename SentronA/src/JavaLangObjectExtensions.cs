/*
 * Bridges .NET values and Java objects: ToJavaObject wraps a value in an ObjectHolder, and
 * ToNetObject unwraps it and disposes the holder. SetAsyncUpdate sets a named property by
 * reflection, first to a default and later to an async result.
 */
using System;
using System.Reflection;
using System.Threading;
using Android.App;
using SentronA.Models;

namespace SentronA
{
    public static class JavaLangObjectExtensions
    {
        public static T SetAsyncUpdate<T, TValue>(this T target, string targetPropertyName, TValue defaultValue, Func<System.Threading.Tasks.Task<TValue>> source) where T : Java.Lang.Object
        {
            var tType = target.GetType().GetTypeInfo();

            var prop = tType.GetProperty(targetPropertyName);
            if (prop != null)
            {
                // The default is shown at once; the task result replaces it later on the UI thread
                // through the application's synchronization context.
                prop.SetValue(target, defaultValue);

                source().ContinueWith(t =>
                {
                    Application.SynchronizationContext.Post(_ =>
                    {
                        try
                        {
                            // t.Result throws AggregateException if the task faulted or was
                            // cancelled; that exception is swallowed and the default stays.
                            prop.SetValue(target, t.Result);
                        }
                        catch (AggregateException) { }
                    }, null);
                });
            }
            return target;
        }

        public static Java.Lang.Object ToJavaObject<TObject>(this TObject value)
        {
            // A null reference maps to null, while a value-type default such as 0 is still
            // wrapped.
            if (Object.Equals(value, default(TObject)) && !typeof(TObject).IsValueType)
                return null;

            return new ObjectHolder<TObject>(value);
        }

        public static TObject ToNetObject<TObject>(this Java.Lang.Object value)
        {
            if (value == null)
                return default(TObject);

            if (((value as ObjectHolder<TObject>) == null))
                throw new InvalidOperationException("Unable to convert to .NET object. Only Java.Lang.Object created with .ToJavaObject() can be converted.");

            try
            {
                return ((ObjectHolder<TObject>)value).Value;
            }
            finally
            {
                // The holder is disposed after its value is read, so the caller must not reuse the
                // passed object.
                value.Dispose();
            }
        }
    }
}
