/*
 * Holds one lazily created Singleton<T> per type argument in a static field, which GetInstance
 * reads without creating and Destroy clears; the stored object carries only a Name, no T.
 */
namespace Cute
{
    /// <summary>
    /// class Singleton<T> where T : class, new()
    /// 
    /// クラス継承が面倒なのでインターフェースタイプのシングルトン化しか使用してない。
    /// もし今後使う事があれば、差し変えてテストする事！
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        protected static Singleton<T> m_instance;
        protected Singleton()
        {
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Only the first call after start or after Destroy sets the name; later calls return the
        /// existing instance and ignore their name.
        /// </summary>
        public static Singleton<T> CreateInstance(string name)
        {
            if (m_instance == null)
            {
                m_instance = new Singleton<T>();
                m_instance.Name = name;
            }
            return m_instance;
        }

        public static Singleton<T> GetInstance()
        {
            return m_instance;
        }

        public static void Destroy()
        {
            m_instance = null;
        }
    }
}
