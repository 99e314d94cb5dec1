namespace Framework
{
    /// <summary>
    /// A named number of the telecommuter lists ("Home: 6135550123")
    /// </summary>
    public class StringTel
    {
        public StringTel(string name, Tel tel)
        {
            Name = name;
            Tel = tel;
        }

        public string Name { get; set; }

        public Tel Tel { get; set; }

        /// <summary>
        /// "name: dialable number", as the lists show it and the callers split it at ':'
        /// </summary>
        public override string ToString()
        {
            return Name + ": " + (Tel == null ? string.Empty : Tel.DiallableNumber);
        }

        public override bool Equals(object obj)
        {
            StringTel other = obj as StringTel;
            return other != null && string.Equals(Name, other.Name) && Equals(Tel, other.Tel);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ (Tel == null ? 0 : Tel.GetHashCode());
        }
    }
}
