/*
 * Picks a web address from the first command-line argument, else from servidor-offline.txt beside
 * the executable, else a built-in default. It then checks the address, makes its path end in
 * desktop.html and opens it in Microsoft Edge app mode. FindEdge supplies the Edge path, and any
 * exception, such as a rejected address or a missing Edge, is shown in an error message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

static class Launcher
{
    [STAThread]
    static void Main(string[] args)
    {
        try
        {
            // O endereço de acesso fica em servidor-offline.txt, ao lado do
            // executável.
            string marcador = Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory,
                "servidor-offline.txt");
            string url = args.Length > 0 ? args[0]
                       : File.Exists(marcador) ? File.ReadAllText(marcador).Trim()
                       : "https://licitacoes.example/public/desktop.html";

            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
                || (uri.Scheme != Uri.UriSchemeHttps
                    && !(uri.Scheme == Uri.UriSchemeHttp && uri.IsLoopback))
                || uri.UserInfo.Length > 0
                || uri.AbsoluteUri.IndexOf('"') >= 0)
                throw new InvalidOperationException(
                    "Informe o endereço HTTPS do sistema ou um endereço HTTP local.");
            if (!uri.AbsolutePath.EndsWith("/desktop.html", StringComparison.OrdinalIgnoreCase))
            {
                string caminho = uri.AbsolutePath;
                // For example, /app/painel.html and /app both become /app/desktop.html, and the
                // query and fragment are dropped.
                if (caminho.EndsWith("/painel.html", StringComparison.OrdinalIgnoreCase))
                    caminho = caminho.Substring(0, caminho.LastIndexOf('/') + 1);
                else if (!caminho.EndsWith("/"))
                    caminho += "/";
                var construtor = new UriBuilder(uri);
                construtor.Path = caminho + "desktop.html";
                construtor.Query = "";
                construtor.Fragment = "";
                uri = construtor.Uri;
            }

            string edge = FindEdge();
            var psi = new ProcessStartInfo(edge, "--app=\"" + uri.AbsoluteUri + "\"");
            psi.UseShellExecute = false;
            Process.Start(psi);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Licita Municipal",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    static string FindEdge()
    {
        // The folders are checked in this order, and the first msedge.exe found is used.
        foreach (Environment.SpecialFolder pasta in new[] {
            Environment.SpecialFolder.ProgramFilesX86,
            Environment.SpecialFolder.ProgramFiles,
            Environment.SpecialFolder.LocalApplicationData
        })
        {
            string candidato = Path.Combine(
                Environment.GetFolderPath(pasta),
                @"Microsoft\Edge\Application\msedge.exe");
            if (File.Exists(candidato)) return candidato;
        }
        throw new InvalidOperationException("Microsoft Edge não encontrado neste computador.");
    }
}
