// Plays the outside tool's part: creates frmLanteRo and calls it through its two automation
// interfaces by name, one call a line from standard input: the method name, then its arguments,
// tab-separated. Each return value (and each ref argument after the call) is printed; a call that
// fails prints its error, and the next line is read.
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
            object[] args;
            object result;
            try
            {
                // A left-out argument takes its parameter type's default.
                args = parameters.Select((p, i) => Argument(i + 1 < parts.Length ? parts[i + 1] : null,
                    p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType)).ToArray();
                result = method.Invoke(form, args);
            }
            catch (Exception e)
            {
                // The outside tool gets the call's error back and goes on.
                Console.WriteLine(parts[0] + ": " + (e is TargetInvocationException ? e.InnerException.Message : e.Message));
                continue;
            }
            Console.WriteLine(parts[0] + " => " + (method.ReturnType == typeof(void) ? "(done)" : Convert.ToString(result)));
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].ParameterType.IsByRef)
                    Console.WriteLine("  " + parameters[i].Name + " = " + args[i]);
            }
        }
    }

    static object Argument(string text, Type type)
    {
        if (text == null)
            return type.IsValueType ? Activator.CreateInstance(type) : (type == typeof(string) ? "" : null);
        return Convert.ChangeType(text, type);
    }
}
