/*
 * Attribute giving a node type a display name, a category and whether it accepts children. Path
 * joins category and name with a slash, so "Core/Decorators" and "Loop" give
 * "Core/Decorators/Loop".
 */
using System;

namespace Zalronex.Core.AI
{
    public class BehTreeInfoAttribute : Attribute
    {
        public BehTreeInfoAttribute(string name, string category, bool canHaveAnyChild)
        {
            Name = name;
            Category = category;
            CanHaveAnyChild = canHaveAnyChild;
            Path = string.Format("{0}/{1}", Category, Name);
        }

        public string Name { get; set; }

        public string Category { get; set; }

        public bool CanHaveAnyChild { get; set; }

        public string Path { get; set; }
    }
}
