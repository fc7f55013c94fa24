/*
 * Reflection helpers that resolve a property from a lambda, find and create subclasses through
 * parameterless constructors, read an enum's Description attribute, copy same-named properties
 * between objects, test whether a type closes a generic definition, and run a named parameterless
 * method. CopyList builds on CopyProps: it creates one new D per source item and copies into it.
 * CopyProps in turn uses IsNullable to choose its second branch. Both copy methods match
 * properties by name only, skip any property whose type is assignable to IEnumerable<object>, and
 * leave target properties without a public setter untouched. The class has no fields, so no state
 * is shared between calls.
 */
using System.Linq.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TalmeRia
{
    public static class QuickReflection
    {
        /// <summary>
        /// Accepts only a lambda whose body is a property access, such as x =&gt; x.Name. A body
        /// like x =&gt; x.GetName() fails the first check, and a field access fails the second. A
        /// boxed access such as x =&gt; (object)x.Id also fails the first check, because its body
        /// is a conversion. The source argument is never read; only TSource decides which type is
        /// checked.
        /// </summary>
        public static PropertyInfo GetPropertyInfo<TSource, TProperty>(TSource source, Expression<Func<TSource, TProperty>> propertyLambda)
        {            
            var type = typeof(TSource);

            if (!(propertyLambda.Body is MemberExpression member))
            {
                throw new ArgumentException(string.Format("Expression '{0}' refers to a method, not a property.", 
                    propertyLambda));
            }

            if (!(member.Member is PropertyInfo propInfo))
            {
                throw new ArgumentException(string.Format("Expression '{0}' refers to a field, not a property.",
                    propertyLambda));
            }

            // Rejects a property reached from an unrelated type. The property passes when TSource
            // is its ReflectedType, derives from it, or is otherwise assignable to it, as with an
            // interface.
            if (type != propInfo.ReflectedType &&
                !type.IsSubclassOf(propInfo.ReflectedType) && !propInfo.ReflectedType.IsAssignableFrom(type))
                throw new ArgumentException(string.Format(
                    "Expression '{0}' refers to a property that is not from type {1}.", propertyLambda, type));            

            return propInfo;
        }

        /// <summary>
        /// Scans only the calling assembly. IsSubclassOf excludes T itself, and for an interface T
        /// it excludes implementing classes. Each matching type with a public parameterless
        /// constructor is instantiated once.
        /// </summary>
        public static IList<T> GetSubclasses<T>()
        {
            return Assembly.GetCallingAssembly().GetTypes()
                .Where(t => t.IsSubclassOf(typeof(T)) && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (T)Activator.CreateInstance(t))
                .ToList();
        }

        /// <summary>
        /// Unlike GetSubclasses, this scans every assembly loaded in the current AppDomain and
        /// skips types with no namespace. GetConstructors() returns only public constructors, so
        /// the constructor rule is the same. A type-load failure from GetTypes in any assembly
        /// propagates.
        /// </summary>
        public static IList<T> GetSubClassesAllAssembliesDefaultConstructor<T>()
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(t => t.GetTypes())
            .Where(t => t.IsSubclassOf(typeof(T)) && t.Namespace != null)
            .Where(t => t.GetConstructors().Any(c => c.GetParameters().Length == 0))
            .Select(t => (T)Activator.CreateInstance(t))
            .ToList();
        }

        /// <summary>
        /// Because DeclaredOnly is not passed, inherited public instance properties are included as
        /// well; static and non-public ones are not.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            //Gets all the public, readable properties from the immediate/concrete type.
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead == true);
        }

        /// <summary>
        /// An extension on any struct, checked at run time to be an enum. It returns the
        /// Description attribute text when the named member has one, and otherwise the ToString
        /// name. A combined flags value or an undefined number gives text such as "A, B" or "5".
        /// GetMember finds no member for that text, so the text is returned unchanged.
        /// </summary>
        public static string GetEnumDescription<T>(this T enumValue)
            where T : struct
        {
            var type = enumValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("GetEnumDescription() can only read Enum descriptions");
            }
            var memInfo = type.GetMember(enumValue.ToString());
            if (memInfo == null || memInfo.Length == 0)
            {
                return enumValue.ToString();
            }
            var descriptionAttributes = memInfo[0].GetCustomAttributes(typeof (System.ComponentModel.DescriptionAttribute), false);
            return descriptionAttributes == null || descriptionAttributes.Length == 0 ? enumValue.ToString() : ((System.ComponentModel.DescriptionAttribute)descriptionAttributes[0]).Description;
        }

        /// <summary>
        /// Copies a source property onto the same-named target property only when both have exactly
        /// the same type and the values differ. Values are compared through IComparable, so when
        /// either value is null or not comparable the copy always happens. For example, source 5
        /// and target 5 is skipped, while source 5 and target 7 is copied.
        /// </summary>
        public static void CopyModifiedProps(object source, object target)
        {
            var sourceType = source.GetType();
            var targetProperties = target.GetType().GetProperties();

            foreach (var targetProperty in targetProperties)
            {
                // SingleOrDefault throws if the source type exposes more than one public property
                // with this name, as with overloaded indexers, which all share the name Item.
                var sourceProperty = sourceType.GetProperties().Where(p => p.Name 
                    == targetProperty.Name).SingleOrDefault();

                if (sourceProperty == null)
                    continue;

                if (sourceProperty.PropertyType != targetProperty.PropertyType)
                    continue;

                // Variance covers only reference element types, so List<string> is skipped here,
                // while List<int> and string are still copied.
                if (typeof(IEnumerable<object>).IsAssignableFrom(sourceProperty.PropertyType))
                    continue;

                var targetSetter = targetProperty.GetSetMethod();
                var targetGetter = targetProperty.GetGetMethod();
                var sourceGetter = sourceProperty.GetGetMethod();

                // A target with no public getter cannot be compared, so it is treated as modified.
                var isModified = targetGetter == null;
                if (!isModified)
                {
                    var sourceComparable = sourceGetter.Invoke(source, null) as IComparable;
                    var targetComparable = targetGetter.Invoke(target, null) as IComparable;
                    isModified = sourceComparable == null || targetComparable == null
                        || targetComparable.CompareTo(sourceComparable) != 0;
                }

                if (isModified && targetSetter != null)
                {
                    var value = sourceGetter.Invoke(source, null);
                    targetSetter.Invoke(target, new[] { value });
                }
            }
        }

        /// <summary>
        /// Copies each same-named property, without comparing values, when the source type is
        /// assignable to the target type, or when the source is Nullable&lt;T&gt; and T is
        /// assignable to the target. For example, int? to object takes the first branch and int? to
        /// int takes the second. A type mismatch such as int to long is skipped silently, because
        /// IsAssignableFrom allows no numeric widening.
        /// </summary>
        public static void CopyProps(object source, object target)
        {
            var sourceType = source.GetType();
            var targetProperties = target.GetType().GetProperties();

            foreach (var targetProperty in targetProperties)
            {
                var targetSetter = targetProperty.GetSetMethod();
                var sourceProperty = sourceType.GetProperties().Where(p => p.Name == targetProperty.Name).SingleOrDefault();

                if (sourceProperty != null)
                {
                    // The same collection rule as in CopyModifiedProps applies, checked before the
                    // setter is examined.
                    if (typeof(IEnumerable<object>).IsAssignableFrom(sourceProperty.PropertyType))
                        continue;

                    if (targetSetter != null)
                    {
                        var sourcePropertyType = sourceProperty.PropertyType;
                        var targetPropertyType = targetProperty.PropertyType;

                        //Copy if th source and target types are assignable or if the source is nullable
                        //and its underlying type is assignable to the target type

                        if (targetPropertyType.IsAssignableFrom(sourcePropertyType))
                        {
                            //IAssignable
                            var getMethod = sourceProperty.GetGetMethod();
                            object objValue;
                            // Invoke wraps an exception thrown by the getter in
                            // TargetInvocationException. That wrapper becomes the inner exception
                            // here, so the original error sits one level deeper.
                            try
                            {
                                objValue = getMethod.Invoke(source, null);
                            }
                            catch (Exception getEx)
                            {
                                throw new InvalidOperationException("Invoking the GETTER failed for Source Property '"
                                    + sourceProperty.Name + "' on the assignable from branch.",
                                    getEx);
                            }

                            try
                            {
                                targetSetter.Invoke(target, new[] { objValue });
                            }
                            catch (Exception setEx)
                            {
                                throw new InvalidOperationException("Invoking the SETTER failed for Source Property '"
                                    + sourceProperty.Name + "' on the assignable from branch.", 
                                    setEx);
                            }
                        }
                        else if (IsNullable(sourcePropertyType))
                        {
                            // Reached only when direct assignment fails. int? to long still copies
                            // nothing, because the underlying int is not assignable to long.
                            var underlyingType = Nullable.GetUnderlyingType(sourcePropertyType);
                            if (targetPropertyType.IsAssignableFrom(underlyingType))
                            {
                                var getMethod = sourceProperty.GetGetMethod();
                                object objValue;
                                try
                                {
                                    objValue = getMethod.Invoke(source, null);
                                }
                                catch (Exception getEx)
                                {
                                    throw new InvalidOperationException("Invoking the GETTER failed for Source Property '"
                                        + sourceProperty.Name + "' on the nullable branch.", 
                                        getEx);
                                }

                                try
                                {
                                    targetSetter.Invoke(target, new[] { objValue });
                                }
                                catch (Exception setEx)
                                {
                                    throw new InvalidOperationException("Invoking the SETTER failed for Source Property '"
                                        + sourceProperty.Name + "' on the nullable branch.", setEx);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for closed Nullable&lt;T&gt; types such as int?. Reference types and the open
        /// Nullable&lt;&gt; definition give false.
        /// </summary>
        public static bool IsNullable(Type type)
        {
            return Nullable.GetUnderlyingType(type) != null;
        }

        /// <summary>
        /// Appends one new D per source item and keeps any items already in target. A null item in
        /// source makes CopyProps throw on source.GetType().
        /// </summary>
        public static void CopyList<S, D>(IEnumerable<S> source, IList<D> target)
            where D : new()
        {            
            foreach (var obj in source)
            {
                var t = new D();                
                CopyProps(obj, t);
                target.Add(t);
            }
        }

        /// <summary>
        /// Walks typeToTest and its base classes to look for a closed form of the generic
        /// definition. For example, class Foo : List&lt;int&gt; tested with List&lt;&gt; returns
        /// true. Interfaces are not inspected, so List&lt;int&gt; tested against IList&lt;&gt;
        /// returns false. A non-definition such as List&lt;int&gt; passed as the second argument
        /// returns false at once.
        /// </summary>
        public static bool IsTypeClosingTemplate(Type typeToTest, Type genericTypeToClose)
        {
            if (typeToTest == null || genericTypeToClose == null)
                return false;

            if (!genericTypeToClose.IsGenericTypeDefinition)
                return false;
            
            while (typeToTest != null && typeToTest != typeof(object))
            {
                if (typeToTest.IsGenericType && typeToTest.GetGenericTypeDefinition() == genericTypeToClose)
                    return true;

                typeToTest = typeToTest.BaseType;
            }

            return false;
        }

        /// <summary>
        /// Only a public static method is found. The Action delegate requires it to return void and
        /// take no parameters, otherwise CreateDelegate throws. A missing name gives a null
        /// methodInfo, which CreateDelegate rejects, and overloads sharing the name make GetMethod
        /// throw.
        /// </summary>
        public static void ExecuteParameterlessStaticMethod(Type type, string methodName)
        {
            var methodInfo = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);

            var methodInvoker = Delegate.CreateDelegate(typeof(Action), null, methodInfo);
            methodInvoker.DynamicInvoke();            
        }

        /// <summary>
        /// Unlike the static variant, the lookup also matches instance methods and public static
        /// methods inherited from base classes. The delegate is still created with a null target.
        /// </summary>
        public static void ExecuteParameterlessPublicMethod(Type type, string methodName)
        {
            var methodInfo = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            var methodInvoker = Delegate.CreateDelegate(typeof(Action), null, methodInfo);
            methodInvoker.DynamicInvoke();
        }
    }    
}
