/*
 * Describes one method's permission, either a general entry for the method name alone or a
 * detailed entry tied to one argument name and value. Each entry carries a flag saying whether the
 * user holds a matching right.
 */
namespace SeeCommon.SeeAPIRightCheck
{
    internal class MethodDescription
    {
        public string Name { get; private set; }
        public string Argument { get; private set; }
        public string ArgumentValue { get; private set; }
        public bool HasDefinedRight { get; private set; }
        public bool IsGeneralDefinition { get; private set; }
        
        public MethodDescription(string name, bool definedRight)
        {
            Name = name;
            Argument = string.Empty;
            ArgumentValue = string.Empty;
            HasDefinedRight = definedRight;
            // General entries carry empty argument fields; CheckMethodRight uses
            // IsGeneralDefinition to skip comparing arguments for them.
            IsGeneralDefinition = true;
        }

        public MethodDescription(
            string name, string arg, string argValue, bool definedRight)
        {
            Name = name;
            Argument = arg;
            ArgumentValue = argValue;
            HasDefinedRight = definedRight;
            IsGeneralDefinition = false;
        }
    }
}
