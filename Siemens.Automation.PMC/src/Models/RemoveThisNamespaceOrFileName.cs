/*
 * Declares marker attributes for Razor directives, helpers, layouts and write methods, plus
 * NoReorder. None of them has behaviour, and only RazorDirectiveAttribute stores data: a directive
 * string.
 */
namespace Siemens.Automation.PMC.Models
{
    using System;
    using JetBrains.Annotations;

    /// <summary>
    /// AllowMultiple lets one assembly carry several directives, one attribute each.
    /// </summary>
    [AttributeUsage( AttributeTargets.Assembly, AllowMultiple = true )]
    public sealed class RazorDirectiveAttribute : Attribute
    {
        public RazorDirectiveAttribute( [NotNull] string directive )
        {
            Directive = directive;
        }

        [NotNull]
        public string Directive { get; private set; }
    }

    [AttributeUsage( AttributeTargets.Method )]
    public sealed class RazorHelperCommonAttribute : Attribute
    {
    }

    [AttributeUsage( AttributeTargets.Property )]
    public sealed class RazorLayoutAttribute : Attribute
    {
    }

    [AttributeUsage( AttributeTargets.Method )]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute
    {
    }

    [AttributeUsage( AttributeTargets.Method )]
    public sealed class RazorWriteMethodAttribute : Attribute
    {
    }

    [AttributeUsage( AttributeTargets.Parameter )]
    public sealed class RazorWriteMethodParameterAttribute : Attribute
    {
    }

    /// <summary>
    /// Can be applied to any target and has no members.
    /// </summary>
    [AttributeUsage( AttributeTargets.All )]
    public sealed class NoReorder : System.Attribute
    {
    }
}
