/*
 * Checks reflection helpers against small sample types. They read a property from an expression,
 * find and create subclasses, copy property values between types, match generic types, call static
 * methods by name and read enum descriptions. Counter's static count is shared across the whole
 * run, so its check compares the change, not an absolute value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xunit;

/// <summary>
/// Declared outside any namespace, so the subclass searches are seen to handle a type in the global
/// namespace.
/// </summary>
public class GlobalBird : TalmeRia.Tests.Animal
{
}

namespace TalmeRia.Tests
{
    public abstract class Animal
    {
        public string Name { get; set; }
    }

    public class Dog : Animal
    {
        public int Legs { get; set; }
        /// <summary>
        /// A field, not a property, so GetPropertyInfo refuses it.
        /// </summary>
        public int Tail;
    }

    public class Cat : Animal
    {
        /// <summary>
        /// Has no parameterless constructor, so neither subclass search creates a Cat.
        /// </summary>
        public Cat(string name)
        {
            Name = name;
        }
    }

    public class Source
    {
        public int? Age { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Same type as Target.Items, yet CopyProps leaves it uncopied.
        /// </summary>
        public List<object> Items { get; set; }
    }

    public class Target
    {
        public int Age { get; set; }
        public string Name { get; set; }
        public List<object> Items { get; set; }
    }

    public class FixedNameTarget
    {
        /// <summary>
        /// Get-only, so a copy into this type cannot set Name.
        /// </summary>
        public string Name => "Max";
        public int? Age { get; set; }
    }

    /// <summary>
    /// Closes List&lt;int&gt; through inheritance, for the generic-template check.
    /// </summary>
    public class IntList : List<int>
    {
    }

    public class Counter
    {
        /// <summary>
        /// Static, so every bump in the run adds to the same value.
        /// </summary>
        public static int Count;

        public static void Bump()
        {
            Count++;
        }
    }

    public class SubCounter : Counter
    {
    }

    public enum Colour
    {
        /// <summary>
        /// Red has a description and Blue has none, to test the fallback to the member name.
        /// </summary>
        [Description("Bright red")]
        Red,
        Blue
    }

    public class QuickReflectionTests
    {
        [Fact]
        public void GetPropertyInfoFindsThePropertyAndRefusesOtherMembers()
        {
            var dog = new Dog();

            Assert.Equal("Legs", QuickReflection.GetPropertyInfo(dog, d => d.Legs).Name);
            // A method call and a field access both throw ArgumentException; only a property
            // access is accepted.
            Assert.Throws<ArgumentException>(() => QuickReflection.GetPropertyInfo(dog, d => d.ToString()));
            Assert.Throws<ArgumentException>(() => QuickReflection.GetPropertyInfo(dog, d => d.Tail));
            // Inherited properties are included, so Dog lists Name as well as Legs.
            Assert.Equal(new[] { "Legs", "Name" }, QuickReflection.GetProperties(typeof(Dog)).Select(p => p.Name).OrderBy(n => n));
        }

        [Fact]
        public void SubclassesWithAParameterlessConstructorAreMade()
        {
            // Both searches return created instances and skip the abstract base and Cat. The local
            // search also finds GlobalBird, while the all-assemblies search returns only Dog.
            var local = QuickReflection.GetSubclasses<Animal>().Select(a => a.GetType()).OrderBy(t => t.Name);
            var everywhere = QuickReflection.GetSubClassesAllAssembliesDefaultConstructor<Animal>().Select(a => a.GetType());

            Assert.Equal(new[] { typeof(Dog), typeof(GlobalBird) }, local);
            Assert.Equal(new[] { typeof(Dog) }, everywhere);
        }

        [Fact]
        public void CopyPropsCopiesAssignableAndNullableValuesButNotLists()
        {
            var source = new Source { Age = 3, Name = "Rex", Items = new List<object> { 1 } };
            var target = new Target();

            // The nullable int copies into an int and the string copies, but the List property
            // stays null.
            QuickReflection.CopyProps(source, target);

            Assert.Equal(3, target.Age);
            Assert.Equal("Rex", target.Name);
            Assert.Null(target.Items);
            Assert.True(QuickReflection.IsNullable(typeof(int?)));
            Assert.False(QuickReflection.IsNullable(typeof(int)));
        }

        [Fact]
        public void CopyModifiedPropsCopiesOnlyChangedValuesOfTheSameType()
        {
            var source = new Source { Age = 3, Name = "Rex" };
            var target = new Target { Age = 7, Name = "Max" };

            // Age is skipped because int? and int differ in type. Name differs in value and is
            // copied.
            QuickReflection.CopyModifiedProps(source, target);

            Assert.Equal(7, target.Age);
            Assert.Equal("Rex", target.Name);

            var fixedName = new FixedNameTarget();
            // With a get-only Name on the target, Age of the same int? type is still copied and
            // nothing fails.
            QuickReflection.CopyModifiedProps(source, fixedName);
            Assert.Equal(3, fixedName.Age);
        }

        [Fact]
        public void CopyListMakesOneTargetPerSource()
        {
            var target = new List<Target>();

            // One new target is made per source, in order, with its values copied.
            QuickReflection.CopyList(new[] { new Source { Age = 1 }, new Source { Age = 2 } }, target);

            Assert.Equal(new[] { 1, 2 }, target.Select(t => t.Age));
        }

        [Fact]
        public void TypeAndMethodHelpers()
        {
            Assert.True(QuickReflection.IsTypeClosingTemplate(typeof(IntList), typeof(List<>)));
            Assert.False(QuickReflection.IsTypeClosingTemplate(typeof(Dog), typeof(List<>)));
            // Only a type that closes the open generic counts; passing a closed type as the
            // template gives false.
            Assert.False(QuickReflection.IsTypeClosingTemplate(typeof(IntList), typeof(List<int>)));

            var before = Counter.Count;
            // All three calls bump the count, including the call through SubCounter, which finds
            // the Bump it inherits from Counter.
            QuickReflection.ExecuteParameterlessStaticMethod(typeof(Counter), "Bump");
            QuickReflection.ExecuteParameterlessPublicMethod(typeof(SubCounter), "Bump");
            QuickReflection.ExecuteParameterlessPublicMethod(typeof(Counter), "Bump");
            Assert.Equal(before + 3, Counter.Count);
        }

        [Fact]
        public void GetEnumDescriptionReadsTheDescriptionOrTheName()
        {
            Assert.Equal("Bright red", Colour.Red.GetEnumDescription());
            Assert.Equal("Blue", Colour.Blue.GetEnumDescription());
            // A non-enum value throws ArgumentException.
            Assert.Throws<ArgumentException>(() => 5.GetEnumDescription());
        }
    }
}
