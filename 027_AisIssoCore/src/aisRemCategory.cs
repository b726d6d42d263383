/*
 * Attribute storing a category name for the element it marks.
 */
using System;

namespace AisIssoCore
{
    public class aisRemCategory : Attribute
    {
        public aisRemCategory(string category)
        {
            Category = category;
        }

        public string Category { get; protected set; }
    }
}
