using System;

namespace Nature
{    
    /// <summary>
    /// Represents information about chemical element.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field,Inherited = false,AllowMultiple = false)]
    public class ChemicalElementInfoAttribute : System.Attribute
    {
        // Constructors
        public ChemicalElementInfoAttribute(string id, string name,double mass)
        {
            // Arguments are stored unchecked, so a null or duplicate ID or a zero mass is
            // accepted. The public setters also let these values change after construction.
            ID = id;
            Name = name;                        
            Mass = mass;
        }

        // Properties
        /// <summary>
        /// Gets the chemical element identifier, for example, "Ar".
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Gets the chemical element name, for example, "Argon".
        /// </summary>
        public string Name { get; set; }        
        /// <summary>
        /// Gets the atomic mass of the chemical element, for example, 39.948.
        /// </summary>
        public double Mass { get; set; }
    }
}
