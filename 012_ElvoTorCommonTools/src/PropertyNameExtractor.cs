/*
 * Returns the name of the member used in a lambda such as x => x.Name, giving "Name", so property
 * names can come from code instead of string literals.
 */
using System;
using System.Linq.Expressions;

namespace ElvoTor.CommonTools
{
    public static class PropertyNameExtractor
    {
        public static string AsPropName<T>(Expression<Func<T, object>> expression)
        {
            var body = expression.Body;
            var memberExpression = default(MemberExpression);
            // A value-type member is boxed to object, so x => x.Age with an int Age arrives as a
            // Convert node whose operand is the member access.
            if (body is UnaryExpression)
            {
                memberExpression = (MemberExpression)((UnaryExpression)body).Operand;
            }
            else if (body is MemberExpression)
            {
                memberExpression = (MemberExpression)body;
            }

            return memberExpression.Member.Name;
        }
    }
}
