// The stage scenes: what every stage holds, built by one builder, and each stage's own view.
namespace Example
{
    public static class Stages
    {
        public static bool Build(string name) => false;
    }
}
