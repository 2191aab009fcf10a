using Dortatra.Engine;

namespace Dortatra
{
  static class Program
  {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static void Main(string[] args)
    {
      // The using block disposes the app after Run returns, even on exceptions.
      using (MyApp app = new MyApp())
      {
        app.Run();
      }
    }
  }
}
