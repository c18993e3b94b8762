static class ExampleProgram { static void Main() { } }
