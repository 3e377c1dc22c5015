using System;

namespace TORVEVIK.UnityToolkit.Inventory
{
    /// <summary>
    /// A transaction unit type: a category and a string id, compared by value.
    /// </summary>
    [Serializable]
    public class TUTypeStrId<TCategory>
    {
        public TCategory category;
        public string id;

        public TUTypeStrId(TCategory category, string id)
        {
            this.category = category;
            this.id = id;
        }

        public override bool Equals(object obj)
        {
            TUTypeStrId<TCategory> other = obj as TUTypeStrId<TCategory>;
            return !ReferenceEquals(other, null) && Equals(category, other.category) && id == other.id;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(category, id);
        }

        public static bool operator ==(TUTypeStrId<TCategory> a, TUTypeStrId<TCategory> b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(TUTypeStrId<TCategory> a, TUTypeStrId<TCategory> b)
        {
            return !(a == b);
        }
    }
}
