/*
 * Checks how the API description models turn parameters, return types and generic properties into
 * code text.
 */
using SYDEVIK.API;
using Xunit;

namespace SYDEVIK.Tests
{
    public class MethodTests
    {
        [Fact]
        public void ApiDescriptionModelsFormatMethodsAndModels()
        {
            var parameters = new[]
            {
                new Parameter { Name = "model", Type = "SetPropertyModel", Position = 2 },
                new Parameter { Name = "dll", Type = "string", Position = 1 },
            };
            var post = new Method { Type = "Post", ReturnType = "Task<LicenceKey>", InputParameters = parameters };
            var get = new Method { Type = "Get", ReturnType = "TaskResult", InputParameters = parameters };

            // The array lists model first, but dll (Position 1) must come before model (Position
            // 2), so parameters are expected in Position order, each written as "Type name".
            Assert.Equal("string dll, SetPropertyModel model", post.GetParameter());
            Assert.Equal("dll, model", post.GetParameterNames());
            // A Get method wraps the names as an anonymous object, while a Post method gives the
            // bare list.
            Assert.Equal("new { dll, model}", get.GetParameterNames());
            // The Task<...> wrapper is stripped, but "TaskResult" stays whole even though it
            // starts with "Task".
            Assert.Equal("LicenceKey", post.ReturnTypeWithoutTask);
            Assert.Equal("TaskResult", get.ReturnTypeWithoutTask);

            var model = new Model
            {
                Name = "Page",
                Properties = new[]
                {
                    new Property { Name = "Items", Type = "T", IsGenericType = true },
                    new Property { Name = "Count", Type = "int" },
                },
            };
            // A property flagged IsGenericType adds its type as a parameter, so Page becomes
            // Page<T>. Without such a property, the name stays bare.
            Assert.Equal("Page<T>", model.GetClassName());
            Assert.Equal("Count", new Model { Name = "Count", Properties = model.Properties.Skip(1).ToArray() }.GetClassName());
        }
    }
}
