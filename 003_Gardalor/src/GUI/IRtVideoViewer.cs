using System;

namespace Gardalor.GUI
{
    /// <summary>UserControl для отображения видеопотока</summary>
    public partial interface IRtVideoViewer
    {
        /// <summary>Метод сообщает компоненту отображения о завершении работы с ним</summary>
        void CleanUp();
        
        /// <summary>Предоставление ссылки на объект интерфейса UserControl(Контрол для wpf приложений)</summary>
        System.Windows.Controls.UserControl GetUserControl();

        /// <summary>Id текущего отображаемого канала</summary>
        Guid SelectedChannelId { get;}

        /// <summary>Установка отображающихся панелей серии трансляции</summary>
        /// <param name="isCameraSeries">true - серия каналов, false - серия тренда</param>
        void SetControlPanelsVisibility(bool isCameraSeries);
    }
}
