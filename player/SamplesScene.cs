namespace Player
{
    public static class SamplesScene
    {
        public static void Load() { }
    }

    public static class AdsCommands
    {
        public static void Execute(string arg) { }
    }
}
