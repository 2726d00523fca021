insert into exchange values (1, 'HOSE'), (2, 'HNX'), (3, 'UPCOM');
insert into nganh values (1, 'Thực phẩm', null), (2, 'Công nghệ', null), (3, 'Tài chính', null), (4, 'Ngân hàng', 3), (5, 'Chứng khoán', 3), (6, 'Dầu khí', null);
insert into company values
  ('VNM', 'Công ty Cổ phần Sữa Việt Nam', 1, 1, 1, 2090000000, 'Sản xuất sữa và các sản phẩm từ sữa'),
  ('FPT', 'Công ty Cổ phần FPT', 1, 2, 1, 1470000000, 'Công nghệ thông tin, viễn thông, giáo dục'),
  ('VCB', 'Ngân hàng TMCP Ngoại thương Việt Nam', 1, 4, 2, 5590000000, 'Ngân hàng thương mại'),
  ('SHS', 'Công ty Cổ phần Chứng khoán Sài Gòn - Hà Nội', 2, 5, 3, 813000000, 'Môi giới và tư vấn chứng khoán'),
  ('PVS', 'Tổng Công ty Cổ phần Dịch vụ Kỹ thuật Dầu khí', 2, 6, 1, 478000000, 'Dịch vụ kỹ thuật dầu khí'),
  ('MCH', 'Công ty Cổ phần Hàng tiêu dùng Masan', 3, 1, 1, 727000000, 'Thực phẩm và đồ uống');
-- ten days of prices for each stock and each exchange's index, the last one today
insert into price
select code, current_date - d, base, base * 1.02, base * 0.98, base + d % 3 - 1, d % 3 - 1, 100000 * (10 - d) * step, base * 100000.0 * (10 - d) * step,
  50 + d, 40 + d, 60000 * step, 40000 * step, 1000 * d * step, 700 * (d % 4) * step
from (values ('VNM', 70, 1), ('FPT', 120, 2), ('VCB', 90, 3), ('SHS', 15, 4), ('PVS', 35, 5), ('HOSE', 1250, 10), ('HNX', 230, 6)) s(code, base, step),
  generate_series(0, 9) d;
insert into world_index select code, name, current_date - d, base + d * 10, 10 - d * 3
from (values ('DJI', 'Dow Jones', 39000), ('N225', 'Nikkei 225', 38000)) s(code, name, base), generate_series(0, 9) d;
insert into exchange_rate select code, current_date - d, buy + d * 10, buy + 400 + d * 10
from (values ('USD', 25000), ('EUR', 27000)) s(code, buy), generate_series(0, 2) d;
insert into news values
  (1, 'VNM', 1, 'Vinamilk chia cổ tức tiền mặt', 'Bà Mai Kiều Liên công bố cổ tức tiền mặt năm 2025', now() - interval '1 day'),
  (2, 'FPT', 1, 'FPT lãi kỷ lục', 'Ông Trương Gia Bình nói về lợi nhuận quý', now() - interval '2 days'),
  (3, null, 1, 'Thị trường cổ phiếu tăng điểm', 'Cổ phiếu ngân hàng dẫn dắt VN-Index', now() - interval '3 days'),
  (4, 'VCB', 2, 'VCB phát hành trái phiếu', 'Trái phiếu kỳ hạn 5 năm', now() - interval '4 days');
insert into event values
  ('VNM', 1, 0, 'Trả cổ tức đợt 2 năm 2025', '15%', current_date - 5, current_date + 10),
  ('FPT', 1, 1, 'Thưởng cổ phiếu', '20:3', current_date - 7, null),
  ('VCB', 1, 2, 'Trả cổ tức bằng cổ phiếu', '18%', current_date - 8, null),
  ('SHS', 1, 3, 'Phát hành thêm cổ phiếu', '2:1', current_date - 9, null),
  ('VNM', 2, 0, 'Họp ĐHCĐ thường niên 2026', null, current_date - 3, current_date + 20),
  ('PVS', 2, 2, 'Lấy ý kiến cổ đông bằng văn bản', null, current_date - 4, null);
insert into term values
  (1, 'Cổ phiếu', 'Chứng chỉ xác nhận quyền sở hữu một phần vốn của công ty', 30),
  (2, 'Cổ tức', 'Phần lợi nhuận chia cho cổ đông', 20),
  (3, 'Trái phiếu', 'Chứng khoán nợ, người phát hành trả lãi và gốc', 10);
insert into person values ('MKL', 'Mai Kiều Liên', 'Tổng giám đốc Vinamilk'), ('TGB', 'Trương Gia Bình', 'Chủ tịch FPT'), ('LTL', 'Lê Thành Liêm', 'Phó tổng giám đốc Vinamilk');
insert into company_person values ('VNM', 'MKL', 'Tổng giám đốc', 20900000, true), ('FPT', 'TGB', 'Chủ tịch HĐQT', 103000000, true),
  ('VNM', 'LTL', 'Phó tổng giám đốc', 10450000, false);
insert into company_link values ('VNM', 1, 'Công ty TNHH Bò sữa Việt Nam', 100), ('VNM', 2, 'SCIC', 36), ('VNM', 3, 'F&N Dairy', 17.7);
-- two years and their quarters of statements for every stock, bank debt for VCB
insert into finance
select c.code, r.report, y, q, r.item, r.base * c.step * (y - 2023 + q) * (case when q = 0 then 4 else 1 end), r.chart
from (values ('VNM', 1), ('FPT', 2), ('VCB', 3), ('SHS', 1), ('PVS', 2)) c(code, step),
  (values (1, 'Doanh thu', 1000, true), (1, 'Lợi nhuận', 150, false), (2, 'Tổng tài sản', 5000, true), (2, 'Vốn chủ sở hữu', 3000, false),
          (3, 'EPS', 1, false), (3, 'PE', 5, false), (4, 'Doanh thu', 5000, false)) r(report, item, base, chart),
  generate_series(2024, 2025) y, generate_series(0, 4) q;
insert into finance values ('MCH', 3, 2025, 0, 'EPS', 5, false);
insert into finance select 'VCB', 4 + g, y, q, 'Nhóm ' || g, 1000 * g * (y - 2023 + q), false
from generate_series(1, 3) g, generate_series(2024, 2025) y, generate_series(0, 4) q;
insert into bcpt_source values (1, 'SSI Research'), (2, 'VCSC');
insert into bcpt values (1, 'VNM', 1, 'VNM: Triển vọng tăng trưởng 2026', current_date - 1, '/files/bcpt/vnm-2026.pdf'),
  (2, 'FPT', 2, 'FPT: Khuyến nghị mua', current_date - 3, '/files/bcpt/fpt.pdf');
insert into finance_file values ('VNM', 'Báo cáo tài chính năm 2025', current_date - 30, '/files/bctc/vnm-2025.pdf');
