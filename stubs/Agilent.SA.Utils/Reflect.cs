// Stand-in for the instrument's reflection helpers. CreateInstance runs the constructor of a type that
// takes the arguments; NullArgument<T>() stands for a null of type T, so that a constructor whose parameter
// is T or a base of it is chosen. With throwOnFail false, a type that has no such constructor, or is no T, gives null.
using System;
using System.Linq;

namespace Agilent.SA.Utils
{
    public static class Reflect
    {
        public static T CreateInstance<T>(Type type, object[] args, bool throwOnFail) where T : class
        {
            foreach (var ctor in type.GetConstructors())
            {
                var parameters = ctor.GetParameters();
                if (parameters.Length != args.Length || !parameters.Select((p, i) => Fits(p.ParameterType, args[i])).All(fits => fits))
                    continue;
                var instance = ctor.Invoke(args.Select(a => a is NullArg ? null : a).ToArray()) as T;
                if (instance != null)
                    return instance;
            }
            if (throwOnFail)
                throw new MissingMethodException(string.Format("{0} has no constructor for these {1} arguments, or is no {2}.", type.FullName, args.Length, typeof(T).Name));
            return null;
        }

        public static object NullArgument<T>()
        {
            return new NullArg(typeof(T));
        }

        private static bool Fits(Type parameterType, object arg)
        {
            var nullArg = arg as NullArg;
            if (nullArg != null)
                return parameterType.IsAssignableFrom(nullArg.Type);
            return arg == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(arg);
        }

        private sealed class NullArg
        {
            public NullArg(Type type)
            {
                Type = type;
            }

            public Type Type { get; private set; }
        }
    }
}
