-- Отчеты (006): фотографии сооружений, которые читают отчеты "Фотографии ИССО" и паспорт; строки придуманы для проверки.

-- таблица i_foto и ее группа - в 17_foto.sql
-- изображение 1x1 пиксель (PNG)
insert into i_foto (c_isso, n, titr, foto_date, foto, ord, state) values
  (1, 1, 'Общий вид с верхового фасада', '2024-05-14',
   decode('iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==', 'base64'), 1, false),
  (1, 2, 'Снятый кадр', '2024-05-14', null, 2, true);
