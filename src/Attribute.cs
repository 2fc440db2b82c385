namespace ConfiguradorSaci
{
    // Atributo (nombre, valor) que AddNode y AddAttribute agregan a un nodo del .config
    class Attribute
    {
        public string name;
        public string value;

        public Attribute(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
