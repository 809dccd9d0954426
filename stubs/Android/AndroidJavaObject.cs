// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass): there is no
// Java VM here. Each object stands for an expression (a class, a constructed object, a static field or a call
// result) described by ToString(); every call made through the bridge is recorded in Calls for a test to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject : System.IDisposable {
		public struct Invocation {
			public string Target;
			public string Method;
			public object[] Args;
			public override string ToString() { return Target + "." + Method + "(" + Describe(Args) + ")"; }
		}

		public static readonly List<Invocation> Calls = new List<Invocation>();

		public readonly string Expression;

		protected AndroidJavaObject(string expression, bool raw) { Expression = expression; }

		public AndroidJavaObject(string className, params object[] args) {
			Expression = "new " + className + "(" + Describe(args) + ")";
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args); }

		// Releases the Java reference; with no Java VM there is none to release.
		public void Dispose() { }

		internal string Record(string methodName, object[] args) {
			Invocation inv = new Invocation { Target = Expression, Method = methodName, Args = args };
			Calls.Add(inv);
			return inv.ToString();
		}

		// A result is a symbolic reference to what Java would have returned.
		internal static T Result<T>(string expression) {
			if (typeof(T) == typeof(string)) return (T)(object)expression;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(expression, true);
			return default(T);
		}

		internal static string Describe(object[] args) {
			return args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
		}

		public override string ToString() { return Expression; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className, true) { }

		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Record(methodName, args)); }

		public T GetStatic<T>(string fieldName) { return Result<T>(Expression + "." + fieldName); }
	}
}
