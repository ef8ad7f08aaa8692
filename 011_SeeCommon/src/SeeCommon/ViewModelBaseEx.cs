using DevExpress.Mvvm;

namespace SeeCommon
{
	/// <summary>
	/// Класс базовой модели представления, расширяющий DevExpress.Mvvm.ViewModelBase
	/// </summary>
	public class ViewModelBaseEx : ViewModelBase
    {
		/// <summary>
		/// Добавляет все объекты, переданные в контейнер сервисов данной модели представления
		/// </summary>
		/// <param name="services">Список объектов, которые необходимо добавить</param>
		public void RegisterService(params object[] services)
		{
			foreach (var svc in services)
			{
				// Each object is registered as a local service of this view model, not a
				// parent-level one.
				this.ServiceContainer.RegisterService(svc, false);
			}
		}
    }
}
