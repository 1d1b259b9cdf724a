using System.Collections.Generic;
using System.ComponentModel;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Base class for classes defining the state of a volumetric service.
	/// </summary>
	public class VolumeServiceStateBase : INotifyPropertyChanged
	{
		/// <summary>
		/// Notification of property value changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Register <paramref name="state"/> as part of this state, given <paramref name="stateName"/>.
		/// </summary>
		/// <param name="stateName"></param>
		/// <param name="state"></param>
		protected void NotifyWhenStateChanges(string stateName, IState state)
		{
			var key = InstanceHelper.InstanceIdFromState(state);
			// Add throws if the same state is registered twice, and it runs before the
			// subscription, so a duplicate leaves no second handler.
			_stateNames.Add(key, stateName);

			state.PropertyChanged += OnStateChanged;
		}

		private void OnStateChanged(object sender, PropertyChangedEventArgs e)
		{
			IState changedState = sender as IState;
			if (changedState != null)
			{
				var key = InstanceHelper.InstanceIdFromState(changedState);
				// The part's own property name is dropped; listeners see the registered name as
				// the changed property of this state.
				if (_stateNames.TryGetValue(key, out var name))
					EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs(name));
			}
		}

		private readonly Dictionary<int, string> _stateNames = new Dictionary<int, string>();
	}
}
