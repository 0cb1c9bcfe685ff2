using System;
using System.Collections.Generic;

/// <summary>
/// Adds handlers to an Action so that they run in ascending order; equal orders run in the order
/// they were added. Each handler is wrapped with its order, so the order travels inside the target
/// delegate itself. Handlers added with a plain += keep their place.
/// </summary>
public static class OrderlyDelegate
{
	class Ordered
	{
		public Action handler;
		public int order;

		public void Invoke()
		{
			handler();
		}
	}

	public static void AddOrderDelegate(ref Action target_, Action handler_, int order_)
	{
		List<Delegate> list = new List<Delegate>();
		if (target_ != null)
			list.AddRange(target_.GetInvocationList());

		// Goes in before the first handler with a higher order.
		int index = list.FindIndex(d => d.Target is Ordered && ((Ordered)d.Target).order > order_);
		if (index < 0)
			index = list.Count;

		Ordered ordered = new Ordered();
		ordered.handler = handler_;
		ordered.order = order_;
		list.Insert(index, new Action(ordered.Invoke));
		target_ = (Action)Delegate.Combine(list.ToArray());
	}

	public static void RemoveOrderDelegate(ref Action target_, Action handler_, int order_)
	{
		if (target_ == null)
			return;

		// Removes the last one added with this handler and order, as -= would.
		Delegate[] list = target_.GetInvocationList();
		for (int i = list.Length - 1; i >= 0; i--)
		{
			Ordered ordered = list[i].Target as Ordered;
			if (ordered != null && ordered.order == order_ && ordered.handler == handler_)
			{
				target_ = (Action)Delegate.Remove(target_, list[i]);
				return;
			}
		}
	}
}
