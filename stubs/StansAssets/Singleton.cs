// Stand-in for Stan's Assets' common code (SA.Common.Pattern.Singleton<T>, SA.Common.Models.Result): one shared
// instance per type, made on first use; a result that succeeded or failed.
namespace SA.Common.Pattern {
	public class Singleton<T> where T : class, new() {
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } }
	}
}

namespace SA.Common.Models {
	public class Result {
		public bool IsSucceeded { get; protected set; }
	}
}
