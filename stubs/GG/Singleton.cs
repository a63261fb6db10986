// Stand-in for the maker's shared library: a plain singleton made on first use.
public class Singleton<T> where T : class, new() {
	static T instance_;

	public static T Instance {
		get {
			if (instance_ == null) {
				instance_ = new T();
			}
			return instance_;
		}
	}
}
