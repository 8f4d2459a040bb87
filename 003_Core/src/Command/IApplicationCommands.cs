using Prism.Commands;

namespace Core.Command
{
    /// <summary>
    /// Commands shared across the program: each part registers its handler, and the shell binds to them.
    /// </summary>
    public interface IApplicationCommands
    {
        CompositeCommand NewCommand { get; }

        CompositeCommand OpenCommand { get; }

        CompositeCommand SaveCommand { get; }
    }

    public class ApplicationCommands : IApplicationCommands
    {
        public CompositeCommand NewCommand { get; } = new CompositeCommand();

        public CompositeCommand OpenCommand { get; } = new CompositeCommand();

        public CompositeCommand SaveCommand { get; } = new CompositeCommand();
    }
}
