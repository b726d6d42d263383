namespace Ais7Utils
{
    /// <summary>
    /// Элемент списка с целым кодом и наименованием; элементы с одним кодом равны
    /// </summary>
    public class ais7ListItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Text => Name;
        public bool SelectedByDefault { get; set; }

        public ais7ListItem() { }

        public ais7ListItem(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public override string ToString() => Name;

        public override bool Equals(object obj) => obj is ais7ListItem item && item.Id == Id;

        public override int GetHashCode() => Id;
    }
}
