// Plays the outside tool's part: creates frmLanteRo and calls it through its two automation
// interfaces by name, one call a line from standard input: the method name, then its arguments,
// tab-separated. Each return value (and each ref argument after the call) is printed.
using System;
using System.Linq;
using System.Reflection;
using LanteRo;

class Program
{
    [STAThread]
    static void Main()
    {
        frmLanteRo form = new frmLanteRo();
        form.Initialize();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            string[] parts = line.Split('\t');
            MethodInfo method = typeof(IdalroVelAct2005).GetMethod(parts[0]) ?? typeof(IeGrabberAct2005).GetMethod(parts[0]);
            if (method == null)
            {
                Console.WriteLine(parts[0] + ": no such method");
                continue;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Select((p, i) => Convert.ChangeType(i + 1 < parts.Length ? parts[i + 1] : "",
                p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType)).ToArray();
            object result = method.Invoke(form, args);
            Console.WriteLine(parts[0] + " => " + (method.ReturnType == typeof(void) ? "(done)" : Convert.ToString(result)));
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].ParameterType.IsByRef)
                    Console.WriteLine("  " + parameters[i].Name + " = " + args[i]);
            }
        }
    }
}
