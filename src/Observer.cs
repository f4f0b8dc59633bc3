/*
 * OnUIShow and OnTipShow raise the static events UIChange and TipShow, and do nothing when nobody
 * subscribes.
 */
using System;

public class Observer
{
    public static event Action<Type> UIChange;
    public static event Action TipShow;

    public static void OnUIShow(Type type)
    {
        if (UIChange != null)
        {
            UIChange(type);
        }
    }

    public static void OnTipShow()
    {
        if (TipShow != null)
        {
            TipShow();
        }
    }
}
