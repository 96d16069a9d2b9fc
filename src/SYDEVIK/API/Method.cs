/*
 * Describes API methods, their parameters and model classes, with helpers that render them as C#
 * text fragments: declaration lists, argument lists and generic class names. ClassResult groups
 * one class's methods and models with its base URL and route. The helpers assume their arrays are
 * set: a null InputParameters or Properties throws when enumerated.
 */
namespace SYDEVIK.API
{
    public class Method
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string ReturnType { get; set; }
        /// <summary>
        /// Removes the Task&lt; wrapper and drops the last character. "Task&lt;List&lt;int&gt;&gt;"
        /// becomes "List&lt;int&gt;", while a type not starting with "Task&lt;", including plain
        /// "Task", is returned unchanged.
        /// </summary>
        public string ReturnTypeWithoutTask
        {
            get
            {
                if (ReturnType.StartsWith("Task<"))
                {
                    var value = ReturnType.Replace("Task<", "");
                    return value.Substring(0, value.Length - 1);
                }
                else
                    return ReturnType;
            }
        }
        public Parameter[] InputParameters { get; set; }
        public override string ToString()
        {
            // Summary of the name and parameter count, e.g. "GetUser 2".
            return Name + " " + InputParameters.Count();
        }
        /// <summary>
        /// Renders a declaration list ordered by Position. Parameters {int id at 1, string name at
        /// 0} give "string name, int id".
        /// </summary>
        public string GetParameter()
        {
            return string.Join(", ", InputParameters.OrderBy(x => x.Position).Select(x => x.Type + " " + x.Name).ToArray());
        }
        /// <summary>
        /// For Type "Post" this returns the bare names ("name, id"). For any other type the names
        /// are wrapped as "new { name, id}". A null name becomes an empty string.
        /// </summary>
        public string GetParameterNames()
        {
            if (Type == "Post")
            {
                return string.Join(", ", InputParameters.OrderBy(x => x.Position).Select(x => x.Name ?? "").ToArray());
            }
            else
                return "new { " + string.Join(", ", InputParameters.OrderBy(x => x.Position).Select(x => x.Name ?? "").ToArray()) + "}";
        }
    }

    public class Parameter
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public int Position { get; set; }
    }

    public class Model
    {
        public string Name { get; set; }
        /// <summary>
        /// Appends the types of the generic properties as type arguments. Name "Page" with one
        /// generic property of type "T" gives "Page&lt;T&gt;", and two give "Page&lt;T,U&gt;" with
        /// no space.
        /// </summary>
        public string GetClassName()
        {
            if (Properties.Any(x => x.IsGenericType))
            {
                var generictypes = Properties.Where(x => x.IsGenericType).Select(x => x.Type).ToArray();
                return Name + "<" + string.Join(",", generictypes) + ">";
            }
            else
                return Name;
        }

        public Property[] Properties { get; set; }
        public override string ToString()
        {
            return Name + " " + Properties.Count();
        }
    }

    public class Property
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public bool IsGenericType { get; set; }
    }
    public class ClassResult
    {
        public string Name { get; set; }
        public Method[] Methods { get; set; }
        public Model[] Models { get; set; }
        public string BaseUrl { get; set; }
        public string Route { get; set; }
    }
}
