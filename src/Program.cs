/*
 * Runs a new GameWindow as the application's main form.
 */
using System; using System.Windows.Forms;
namespace DorriRio;
static class Program { [STAThread] static void Main() => Application.Run(new GameWindow()); }
