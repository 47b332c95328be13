using System;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    /// <summary>
    /// This attribute class is to provide Deseription for Enumeration Member
    /// Description as enum here can be used for applications like customer selection contents
    /// </summary>
    /// <example>
    /// <code>
    /// public enum Season
    /// {
    ///     [EnumDescription("It does have snow but no Contracts")]
    ///     Winter,
    ///
    ///     [EnumDescription("Is the season of realizing bad contracts are bad")]
    ///     Spring,
    ///
    ///     [EnumDescription("Sunny summer may be too hot now")]
    ///     Summer,
    ///
    ///     [EnumDescription("Go back to spring")]
    ///     Autumn
    /// }
    /// </code>
    /// <para>
    /// More Practical uses above tiresome above hypothetical example could be like:
    /// <list>
    /// <item>Informing the customer of meanings of actions corresponding to each  menu item </item>
    /// <item>Bringing up some illustarating exapmles instructions corresponding to a certain step in a conext menu</item>
    /// </list>
    /// </para>
    /// </example>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class EnumDescriptionAttribute : Attribute
{
    /// <summary>
    /// Set once by the constructor and never changed afterwards.
    /// </summary>
    private string description;

    /// <summary>
    /// Gets this Description.
    /// </summary>
    /// <returns>Signifant Descriptive text explaining options/menu/actions</returns>
    public string Description
    {
        // Returns the text exactly as it was given to the attribute, which may be null or empty.
        get { return description; }
    }

    /// <summary>
    /// Explaining actions/otions/menus via this Attribute.
    /// </summary>
    /// <param name="description">Anything meaningful written 
    /// corresponding to(behind), in common, an element of an Enumeration </param>
    public EnumDescriptionAttribute(string description)
    {
        // The attribute can only be placed on fields, such as enum members, and only once on each
        // field. The stored text is read back through Description.
        this.description = description;
    }
}
}
