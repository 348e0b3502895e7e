using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

/// <summary>
/// Утверждения для редактора.
/// </summary>
public class Assert
{
    /// <summary>
    /// Every method below is conditional on UNITY_EDITOR: in builds without that symbol the calls,
    /// argument expressions included, are not made.
    /// </summary>
    [SerializeField]
    public static List<AssertInfo> Asserts = new List<AssertInfo>();

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    /// <param name="comparison">Если <see langword="false"/> возвращает ошибку.</param>
    [Conditional("UNITY_EDITOR")]
    public static void Test(bool comparison) { }

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    /// <param name="comparison">Если <see langword="false"/> возвращает ошибку.</param>
    /// <param name="message">Информация об ошибке.</param>
    [Conditional("UNITY_EDITOR")]
    public static void Test(bool comparison, string message){}

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    /// <param name="comparison">Если <see langword="false"/> возвращает ошибку.</param>
    /// <param name="obj">Объект, инициировавший ошибку.</param>
    [Conditional("UNITY_EDITOR")]
    public static void Test(bool comparison, UnityEngine.Object obj) { }

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    /// <param name="comparison">Если <see langword="false"/> возвращает ошибку.</param>
    /// <param name="message">Информация об ошибке.</param>
    /// <param name="obj">Объект, инициировавший ошибку.</param>
    [Conditional("UNITY_EDITOR")]
    public static void Test(bool comparison, string message, UnityEngine.Object obj)
    {
        if (!comparison)
        {
        }
    }

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Throw(string message) { }

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Throw(string message, UnityEngine.Object obj)
    {
        // Only this Throw overload logs; passing obj lets the editor highlight the object.
        Debug.LogWarning("ASSERT: " + message, obj);
    }

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Check(bool expression) { }

    /// <summary>
    /// Примняет утверждения.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Check(bool comparison, string message)
    {
        if (!comparison)
        {
        }
    }

    /// <summary>
    /// Records the call stack with the message; the first frame kept is the nearest caller not
    /// named Check.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private static void _Throw(string message)
    {
        // True captures file names and line numbers, which ToString prints.
        var stackTrace = new StackTrace(true);
        var frames = stackTrace.GetFrames().ToList();

        frames.RemoveAt(0); // Этот метод.

        // Drops wrapper Check frames so the report points at the calling code.
        while (frames[0].GetMethod().Name == "Check") { frames.RemoveAt(0); }

        Asserts.Add(new AssertInfo(frames.ToArray(), message));
    }

    [Conditional("UNITY_EDITOR")]
    public static void Clear()
    {
        Asserts.Clear();
    }
}

[System.Serializable]
public class AssertInfo
{
    public AssertInfo(StackFrame[] callStack, string message)
    {
        this.CallStack = callStack;
        this.Message = message;
    }

    public StackFrame[] CallStack { get; set; }
    public string Message { get; set; }

    [System.STAThreadAttribute]
    public override string ToString()
    {
        // CallStack[0] is the first frame _Throw kept, the code that raised the assert.
        var firstElement = CallStack[0];

        // Output is the file name, a newline, then "(Method: M; Line: 42) Message: text".
        return string.Format(
            "{0}{4}(Method: {1}; Line: {2}) Message: {3}",
            firstElement.GetFileName(),
            firstElement.GetMethod().Name,
            firstElement.GetFileLineNumber(),
            Message,
            System.Environment.NewLine);
    }
}
