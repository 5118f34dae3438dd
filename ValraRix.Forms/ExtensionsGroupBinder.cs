using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace ValraRix.Forms
{
    /// <summary>
    /// Класс для работы со строковой коллекцией
    /// Хранит группы расширений, сетит в соответствующий комбобокс, создает/удаляет в нем
    /// Также перехватывает выбор другой группы в комбобоксах
    /// </summary>
    public class ExtensionsGroupBinder
    {
        //вспом. строка разделитель между группами и расширениями в строковой коллекции
        private const string delimeter = "GroupDelimiter";
        //настройки, в них есть строковая коллекция групп расширений
        /// <summary>
        /// Both binders may share one StringCollection; each Add or Clear here is seen by the
        /// other.
        /// </summary>
        private System.Collections.Specialized.StringCollection settingsStrCol;
        //Два комбобокса, к которым привязываем коллекцию
        private System.Windows.Forms.CheckedListBox itemscheckedListBox;
        private System.Windows.Forms.CheckedListBox groupcheckedListBox;

        //список групп, заполняется при вызове ReadGroups
        public List<ExtensionGroup> groupLst = new List<ExtensionGroup>();

        //при создании объекта задаем два комбобокса и ссылку на строовую коллекцию
        public ExtensionsGroupBinder(CheckedListBox items, CheckedListBox groups, ref StringCollection stringCollection)
        {
            // Replacing a null collection also writes the new one back to the caller's ref
            // variable, so both sides keep the same instance.
            if (stringCollection == null) stringCollection = new StringCollection();
            settingsStrCol = stringCollection;
            itemscheckedListBox = items;
            groupcheckedListBox = groups;
        }
        #region Добавление и удаление групп в коллекцию

        /// <summary>
        /// Добавляет в строковую коллекцию новую группу
        /// </summary>
        /// <param name="Name">Имя группы</param>
        /// <param name="items">Элементы, расширения</param>
        private void AddGroup(string Name, string[] items)
        {
            // Stored layout per group is the name, then its items, then the name followed by
            // "GroupDelimiter". For example, group "img" with .png and .jpg becomes "img", ".png",
            // ".jpg", "imgGroupDelimiter".
            settingsStrCol.Add(Name);
            settingsStrCol.AddRange(items);
            settingsStrCol.Add(Name + delimeter);
        }

        /// <summary>
        /// Удаляет группу из коллекции
        /// </summary>
        private void RemoveGroup(string groupName)
        {
            string delimetertempStr = groupName + delimeter;//разделитель-имя группы
            bool startRemove = false;
            int i = 0;
            while (i < settingsStrCol.Count)
            {
                // Matching is by exact string, so a group named like one of the extensions would
                // also start removal at that extension.
                if (settingsStrCol[i] == groupName) startRemove = true;//если это имя группы - начинаем удаление
                if (settingsStrCol[i] == delimetertempStr)//если это разделитель - заканчиваем удаление, возвращаемся
                {                                         
                    // Only the end marker is removed here; the group name itself is removed by the
                    // startRemove branch, since it sets the flag before that check.
                    settingsStrCol.RemoveAt(i); //удаляем саму группу, там где разделитель
                    return;
                }
                if (startRemove)  //если начали удаление группы, и это не раделитель и не ее имя
                {
                    settingsStrCol.RemoveAt(i); //то это расширение, удаляем его
                    // RemoveAt shifts the next entry into index i, so the decrement undoes the
                    // increment below and index i is checked again.
                    i--;               //i удаляли, поэтому она не сдвигается, мы ее не проверяем, но все равно декрементируем (а инкрементируем ниже)
                }
                i++;
            }  
        }  
        #endregion
        #region Работа с комбобоксами и группами
        /// <summary>
        /// Преобразует строковую коллекцию в объекты класса ExtensionGroup, записывает в groupLst
        /// </summary>
        public void ReadGroups()
        {
            ExtensionGroup tempGroup = new ExtensionGroup();
            groupLst.Clear();

            // A group needs at least a name and its end marker, so fewer than two entries give no
            // groups.
            if (settingsStrCol.Count < 2) return;//пустая коллекция - возвращаемся

            tempGroup.name = settingsStrCol[0];//Первая строка - имя, кладем ее во временную группу
            string delimeterTempStr = tempGroup.name + delimeter;

            for (int i = 1; i < settingsStrCol.Count; i++)
            {
                // The end marker is built from the current group's name, so the items of a group
                // are exactly the entries between its name and that marker.
                if (settingsStrCol[i] == delimeterTempStr)//если это разделитель - закан. обработку группы, создаем новую, кладем ее в массив
                {                                
                    ExtensionGroup tempGroup2 = new ExtensionGroup();
                    // The extensions are copied into a new object because tempGroup is cleared and
                    // reused for the next group.
                    tempGroup2.extensions.AddRange(tempGroup.extensions.ToArray());
                    tempGroup2.name = tempGroup.name;
                    groupLst.Add(tempGroup2);
                   
                    // Skips past the marker to the entry that starts the next group's name.
                    i++;
                    if (i == settingsStrCol.Count) //последняя группа, возвращаемся
                    {
                        return;
                    }
                    tempGroup.extensions.Clear();
                    // When the loop advances it moves on to that group's first item, not back onto
                    // the name.
                    tempGroup.name = settingsStrCol[i];//следующая не дошедшая 
                    delimeterTempStr = tempGroup.name + delimeter;
                }
                else
                {
                    tempGroup.extensions.Add(settingsStrCol[i]);
                }
            }
        }

        /// <summary>
        /// Создает новую группу со всеми выбранными в списке элементами
        /// </summary>
        /// <param name="groupName">Имя новой группы</param>
        public void MakeNewGroup(string groupName)
        {
            // With nothing checked, no group is written, so a group never has zero items.
            if (itemscheckedListBox.CheckedItems.Count == 0) return;
            string[] checkeItems = new string[itemscheckedListBox.CheckedItems.Count];
            itemscheckedListBox.CheckedItems.CopyTo(checkeItems, 0);
            AddGroup(groupName, checkeItems);            
            SetCheckListFromSettings();
        }

        /// <summary>
        /// Читает группы и задает их в комбобокс с группами
        /// </summary>
        public void SetCheckListFromSettings()
        {
            ReadGroups();
            groupcheckedListBox.Items.Clear();
            if (groupLst.Count != 0) // если есть группы, заполняем
            {
                for (int i = 0; i < groupLst.Count; i++)
                {
                    groupcheckedListBox.Items.Add(groupLst[i].name);
                }
                groupcheckedListBox.Enabled = true;
            }
            else//иначе, делаем его запрещенным
            {
                groupcheckedListBox.Enabled = false;
            }
        }
        #endregion
        #region Удаление групп
        public void DeleteGroup(string groupName)
        {
            RemoveGroup(groupName);//удаляем строки из строковой коллекции
            SetCheckListFromSettings();
        }
        public void RemoveAllGroups()
        {
            settingsStrCol.Clear();
            SetCheckListFromSettings();
        }               
        #endregion
    }
    
    /// <summary>
    /// Класс-группа, имя и расширения
    /// </summary>
    public class ExtensionGroup
    {
        public string name;
        public List<string> extensions = new List<string>();
    }

}
