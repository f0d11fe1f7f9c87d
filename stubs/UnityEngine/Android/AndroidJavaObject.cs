// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) (engine not available here): the one Java object reachable is the stand-in activity.
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;
        private bool disposed;

        /// <summary>
        /// The args are ignored and no Java object is created in this stub, unlike Unity, which
        /// constructs an instance of the named Java class with them.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal string ClassName { get { return className; } }

        // Methods of the Java object behind this proxy; only the stand-in activity has any.
        protected virtual MethodInfo FindJavaMethod(string methodName, object[] args)
        {
            return null;
        }

        private object Invoke(string methodName, object[] args)
        {
            if (disposed) throw new AndroidJavaException("java object " + className + " already disposed");
            if (args == null) args = new object[0];
            MethodInfo method = FindJavaMethod(methodName, args);
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "' in class " + className);
            }
            ParameterInfo[] ps = method.GetParameters();
            object[] converted = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                converted[i] = ConvertArg(args[i], ps[i].ParameterType);
            }
            try
            {
                return method.Invoke(this, converted);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        internal static object ConvertArg(object value, Type type)
        {
            if (value == null) return null;
            if (type.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // Finds a public instance method declared by 'owner' with that name whose parameters accept the arguments.
        internal static MethodInfo MatchMethod(Type owner, string methodName, object[] args)
        {
            foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                {
                    object a = args[i];
                    Type pt = ps[i].ParameterType;
                    if (a == null) ok = !pt.IsValueType;
                    else if (!pt.IsInstanceOfType(a))
                    {
                        ok = pt.IsPrimitive && a is IConvertible && !(a is string) && !(a is bool) && pt != typeof(bool);
                    }
                }
                if (ok) return m;
            }
            return null;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = Invoke(methodName, args);
            if (result == null) return default(T);
            return (T)ConvertArg(result, typeof(T));
        }

        /// <summary>
        /// Always throws in this stub, whatever the name; Unity calls the named static method of
        /// the Java class.
        /// </summary>
        public virtual void CallStatic(string methodName, params object[] args)
        {
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method with name='" + methodName + "' in class " + className);
        }

        public virtual T CallStatic<T>(string methodName, params object[] args)
        {
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method with name='" + methodName + "' in class " + className);
        }

        public virtual T GetStatic<T>(string fieldName)
        {
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class " + className);
        }

        /// <summary>
        /// Always throws in this stub; Unity reads the named field of the Java object.
        /// </summary>
        public T Get<T>(string fieldName)
        {
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no field with name='" + fieldName + "' in class " + className);
        }

        public virtual void Dispose()
        {
            disposed = true;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";

        public AndroidJavaClass(string className) : base(className)
        {
        }

        public override T GetStatic<T>(string fieldName)
        {
            if (ClassName == UnityPlayerClass && fieldName == "currentActivity" && typeof(T).IsAssignableFrom(typeof(StandInActivity)))
            {
                return (T)(object)StandInActivity.Instance;
            }
            return base.GetStatic<T>(fieldName);
        }
    }
}
