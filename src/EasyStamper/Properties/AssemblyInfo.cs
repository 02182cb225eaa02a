using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("EasyStamper")]
[assembly: AssemblyProduct("EasyStamper")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: Guid("741fc4d9-5d83-48a9-9d1a-a5b4c4e745d5")]
[assembly: InternalsVisibleTo("EasyStamper.Tests")]
